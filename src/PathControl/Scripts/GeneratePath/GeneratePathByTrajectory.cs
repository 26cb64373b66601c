/*
 * Records the trail of target as a path. OnEnable seeds it with target's position. Update appends
 * target's position each time it has moved at least lengthLineSegment from the last added point,
 * while the first point is pinned to pivot every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GeneratePathByTrajectory : MonoBehaviour, I_Path
{
    [SerializeField] Transform target;
    [SerializeField] Transform pivot;
    
    Vector3 lastPositionAddPoint;

    [SerializeField]
    float lengthLineSegment = 0.3f;

    List<Vector3> points = new List<Vector3>();

    void Awake()
    {
    }

    void OnEnable()
    {
        points = new List<Vector3>();
        points.Add(target.position);
        lastPositionAddPoint = target.position;
    }

    void OnDisable()
    {
        points.Clear();
    }

    void Update()
    {
        // Index 0 is overwritten with pivot every frame, so Update depends on OnEnable having
        // added a first element.
        points[0] = pivot.position;
        
        var distPositionCurrentAndLast = Vector3.Distance(lastPositionAddPoint, target.position);

        if (distPositionCurrentAndLast >= lengthLineSegment)
        {
            points.Add(target.position);
            lastPositionAddPoint = target.position;
        }
    }

    public Vector3[] PointsPath { get => points.ToArray(); set => points = value.ToList(); }
}
