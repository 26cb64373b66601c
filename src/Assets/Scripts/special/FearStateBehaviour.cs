using UnityEngine;

public class FearStateBehaviour : MonoBehaviour
{
    [SerializeField]
    private TransformTask mover;
    private GameObject sourceFear;

    private const float minDistanceToDoor = 2;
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
        Vector3 noralize = (transform.position - sourceFear.transform.position);
        Vector3 directional = noralize.normalized;
        Vector3 point2 = transform.position + directional * 2;

        if (LocationPath.i.ContainsLocation(transform.position))
            mover.Setup(point, OnCompleteMoveToDoor);
        else
            mover.Setup(point2, OnCompleteMove);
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
