/*
 * Moves a character away from a fear source in a loop using TransformTask. Inside a location it
 * heads to the nearest door and then to the nearest darkness point; outside it steps 2 units
 * directly away from the source. Each finished move picks the next target.
 */
using UnityEngine;

public class FearStateBehaviour : MonoBehaviour
{
    [SerializeField]
    private TransformTask mover;
    private GameObject sourceFear;

    private const float minDistanceToDoor = 2;
    /// <summary>
    /// Must be set before the component is enabled, because OnEnable reads the source's position.
    /// </summary>
    public void SetSourceFear(GameObject source)
    {
        sourceFear = source;
    }

    private void OnEnable()
    {
        FindBestPointEndStartMove();
    }
    private void FindBestPointEndStartMove()
    {
        Transform point = LocationPath.i.GetNearesPointDoor(transform.position);
        Vector3 fromSourceFear = (transform.position - sourceFear.transform.position);
        Vector3 directional = fromSourceFear.normalized;
        // Example: standing at (4,0,0) with the source at the origin gives a target of (6,0,0).
        Vector3 pointAwayFromFear = transform.position + directional * 2;

        if (LocationPath.i.ContainsLocation(transform.position))
            mover.Setup(point, OnCompleteMoveToDoor);
        else
            mover.Setup(pointAwayFromFear, OnCompleteMove);
    }

    private void OnDisable()
    {
        mover.Cancel();
    }

    private void OnCompleteMove()
    {
        FindBestPointEndStartMove();
    }

    private void OnComplteMoveToDark()
    {

    }
    private void OnCompleteMoveToDoor()
    {
        var targerPoint = LocationPath.i.GetNearesPointDarkness(transform.position);
        mover.Setup(targerPoint, FindBestPointEndStartMove);

    }
}
