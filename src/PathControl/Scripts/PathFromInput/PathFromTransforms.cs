/*
 * Reads the path as the current positions of the points transforms. Writing moves as many
 * transforms as both arrays share and ignores any extra values.
 */
using UnityEngine;
using System.Linq;

public class PathFromTransforms : MonoBehaviour, I_Path
{
    [SerializeField]
    Transform[] points;

    public Vector3[] PointsPath 
    { 
        get => points.Select(a => a.position).ToArray();
        set
        {
            for (int i = 0; i < Mathf.Min(value.Length, points.Length); i++)
            {
                points[i].position = value[i];
            }
        }
    }
}
