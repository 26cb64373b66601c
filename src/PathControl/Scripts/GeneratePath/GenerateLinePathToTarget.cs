/*
 * Rebuilds, every frame, a straight path of evenly spaced points from pivot to target. OnDisable
 * empties the array, and a value set through the setter lasts only until the next Update
 * overwrites it.
 */
using UnityEngine;

public class GenerateLinePathToTarget : MonoBehaviour, I_Path
{
    public Transform pivot;
    public Transform target;

    [SerializeField]
    int countLineSegmentPerMetr = 3;

    Vector3[] points = new Vector3[0];

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        points = new Vector3[0];
    }

    void Update()
    {
        var dist = Vector3.Distance(pivot.position, target.position);
        // dist is divided by countLineSegmentPerMetr, so with the default of 3, a distance of 10
        // units gives (int)3.33 = 3 segments and 4 points; the clamp keeps the count between 1 and
        // 500.
        var countSegment = Mathf.Clamp((int)(dist / countLineSegmentPerMetr),1,500);
        var distSegment = dist / countSegment;
        Vector3 dir = target.position - pivot.position;

        var countPoint = countSegment + 1;
        if (countPoint < 2)
            countPoint = 2;
        
        points = new Vector3[countPoint];

        // With a single segment the two endpoints are copied directly.
        if(points.Length == 2)
        {
            points[0] = pivot.position;
            points[1] = target.position;
        }
        else
            for (int i = 0; i < points.Length; i++)
            {
                var offset = dir.normalized * distSegment * i;
                points[i] = pivot.position + offset;
            }
    }

    public Vector3[] PointsPath 
    { 
        get => points;
        set => points = value;
    }
}
