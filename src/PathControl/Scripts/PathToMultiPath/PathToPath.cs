/*
 * Fans one path out to several. Each frame it copies sourcePath's points to every target path, and
 * assigning PointsPath forwards that same array instance to all targets. Reading PointsPath always
 * returns an empty array.
 */
using UnityEngine;

public class PathToPath : MonoBehaviour, I_Path
{
    [SerializeField]
    MonoBehaviour[] targetPaths;

    [SerializeField]
    MonoBehaviour sourcePath;

    public Vector3[] PointsPath 
    {
        get => new Vector3[0];//for set only
        set
        {
            for (int i = 0; i < targetPaths.Length; i++)
            {
                (targetPaths[i] as I_Path).PointsPath = value;
            }
        }
    }

    private void Update()
    {
        if (sourcePath != null)
        {
            foreach (var item in targetPaths)
            {
                (item as I_Path).PointsPath = (sourcePath as I_Path).PointsPath;
            }
        }
    }
}
