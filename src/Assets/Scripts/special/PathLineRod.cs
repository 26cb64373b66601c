/*
 * Exposes the path points of whichever of two path sources is active: the first if its component
 * is enabled, otherwise the second; assignments are ignored.
 */
using UnityEngine;

public class PathLineRod : MonoBehaviour, I_Path
{
    [SerializeField]
    MonoBehaviour sourceFirstPath;
    [SerializeField]
    MonoBehaviour sourceSecondPath;

    public Vector3[] PointsPath
    {
        get
        {
            if(sourceFirstPath.enabled) 
                return (sourceFirstPath as I_Path).PointsPath;
            else 
                return (sourceSecondPath as I_Path).PointsPath;

        }
        set { }
    }
}
