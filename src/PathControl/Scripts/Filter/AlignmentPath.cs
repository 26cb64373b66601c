/*
 * Each frame pulls the interior points of another path toward the straight line between its first
 * and last points, and writes the result back through the I_Path setter. sourcePath must be a
 * component that implements I_Path; Awake casts it once.
 */
using UnityEngine;

public class AlignmentPath : MonoBehaviour
{
    [SerializeField]
    MonoBehaviour sourcePath;

    I_Path path;

    [SerializeField]
    float percentAlignmentPerSecond = 30f;

    private void Awake()
    {
        path = sourcePath as I_Path;
    }

    void Update()
    {
        if (path.PointsPath.Length > 2)
        {
            // With the default 30 percent per second at 60 fps the step is 0.3 / 60 = 0.005, so
            // each point covers half a percent of its remaining distance to the line per frame.
            var fractionChange = percentAlignmentPerSecond / 100 * Time.deltaTime;
            
            var pointsPath = path.PointsPath;

            // The endpoints map onto themselves, so only interior points move. Paths of two or
            // fewer points are left alone.
            var pointsLiner = GetLinerPathFrom(pointsPath[0], pointsPath[pointsPath.Length - 1], pointsPath.Length - 1);
            
            var resultPath = new Vector3[pointsLiner.Length];
            for (int i = 0; i < resultPath.Length; i++)
            {
                resultPath[i] = Vector3.Lerp(pointsPath[i], pointsLiner[i], fractionChange);
            }
            path.PointsPath = resultPath;
        }
        
    }

    Vector3[] GetLinerPathFrom(Vector3 firstPos, Vector3 secondPos, int countSecments)
    {
        // countSecments segments need countSecments + 1 evenly spaced points; 4 segments over 8
        // units place a point every 2 units.
        var result = new Vector3[countSecments + 1];

        var dist = Vector3.Distance(firstPos, secondPos);
        var distSegment = dist / countSecments;
        Vector3 dir = secondPos - firstPos;
        for (int i = 0; i < result.Length; i++)
        {
            var offset = dir.normalized * distSegment * i;
            result[i] = firstPos + offset;
        }
        return result;
    }
}
