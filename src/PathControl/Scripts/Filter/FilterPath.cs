/*
 * Exposes a read-only view of another path with points removed wherever a segment is blocked by
 * colliders in mask. Each read copies the source points and runs filterPath repeatedly until a
 * pass removes nothing. Assigning to it throws NotSupportedException.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FilterPath : MonoBehaviour, I_Path
{
    [SerializeField]
    MonoBehaviour sourcePath;

    I_Path path;

    [SerializeField]
    LayerMask mask;

    private void Awake()
    {
        path = sourcePath as I_Path;
    }

    public Vector3[] PointsPath 
    {
        get
        {
            if (path.PointsPath.Length > 0)
            {
                var points = path.PointsPath.ToList();
                var needLoop = true;
                while (needLoop)
                {
                    needLoop = filterPath(points);
                }
                return points.ToArray();
            }
            else
                return path.PointsPath;
        }
        set => throw new System.NotSupportedException();
    }

    bool filterPath(List<Vector3> points)
    {
        bool isChanged = false;
        // When a segment i to i+1 hits something, both of its endpoints are removed. The segment
        // that now starts at index i is skipped for the rest of the pass, and the repeat loop in
        // the getter catches it on a later pass.
        for(int i = 0; i < points.Count - 1; i++)
        {
            var ray = new Ray(points[i], points[i + 1] - points[i]);
            
            var dist = Vector3.Distance(points[i], points[i + 1]);

            if(Physics.Raycast(ray, out RaycastHit hit, dist, mask))
            {
                isChanged = true;
                points.RemoveAt(i);
                points.RemoveAt(i);
            }
        }
        return isChanged;
    }
}
