/*
 * Keeps one instance of prefabFX standing on each point of whatever path is assigned to
 * PointsPath. OnDisable assigns an empty array, and that destroys every instance through the
 * count-change branch.
 */
using System.Collections.Generic;
using UnityEngine;

public class FXOnPoints : MonoBehaviour, I_Path 
{
    [SerializeField]
    Object prefabFX;

    List<GameObject> instancesFX = new List<GameObject>();

    Vector3[] pointsPath = new Vector3[0];

    public Vector3[] PointsPath 
    { 
        get => pointsPath;
        set 
        {
            if (pointsPath.Length != value.Length)
            {
                // New instances are created at the positions of the new trailing points, and
                // surplus instances are destroyed from the end. Instances that already existed
                // keep their old positions until a later assignment of equal length.
                while (instancesFX.Count != value.Length)
                {
                    if (instancesFX.Count < value.Length)
                        instancesFX.Add(Instantiate(prefabFX, value[instancesFX.Count], Quaternion.identity) as GameObject);
                    else if (instancesFX.Count > value.Length)
                    {
                        Destroy(instancesFX[instancesFX.Count - 1]);
                        instancesFX.RemoveAt(instancesFX.Count - 1);
                    }
                }
                pointsPath = value;
            }
            else if (pointsPath.Length > 0)
            {
                // Same length: existing instances are only moved. An empty array assigned over an
                // empty one does nothing.
                for (int i = 0; i < instancesFX.Count; i++)
                {
                    instancesFX[i].transform.position = value[i];
                }
                pointsPath = value;
            }
        }
    }

    void OnDisable()
    {
        PointsPath = new Vector3[0];
    }
}
