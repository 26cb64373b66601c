/*
 * Builds a two-point path from a mouse drag over surfaces hit by the RayCast base. A press that
 * passes ConditionStartDrag records the start, and moving more than minDistanceCreate while held
 * creates the path. Later frames move the second point to the cursor, and releasing the button
 * clears the path. Every point's y is then forced to heightReplace.
 */
using UnityEngine;

public class PathFromDrag : PathFromInput
{
    const float minDistanceCreate = 1.2f;
    Vector3 startPos;
    bool isStarted;

    [SerializeField]
    float heightReplace = 1;

    protected override void OnDisable()
    {
        base.OnDisable();
        PointsPath = new Vector3[0];
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetMouseButtonUp(indexMouseButton))
        {
            PointsPath = new Vector3[0];
            isStarted = false;
        }
    }

    protected override void OnLastRaycast()
    {
        base.OnLastRaycast();

        // This writes into the existing array element, which works because the base getter returns
        // its stored array.
        if (Input.GetMouseButton(indexMouseButton) && PointsPath.Length > 0)
            PointsPath[1] = lastHit.point + Vector3.up * heightReplace;
        if (ConditionStartDrag())
        {
            startPos = lastHit.point;
            isStarted = true;
        }

        if(isStarted && Vector3.Distance(startPos, lastHit.point) > minDistanceCreate && PointsPath.Length == 0 && Input.GetMouseButton(indexMouseButton))
        {
            PointsPath = new Vector3[]
            {
                startPos + lastHit.normal * heightReplace,
                lastHit.point + lastHit.normal * heightReplace
            };
        }

        // This sets y to heightReplace itself, replacing the normal offset added above; with
        // heightReplace 1, every point lies at y = 1.
        for (int i = 0; i < PointsPath.Length; i++)
        {
            PointsPath[i] = new Vector3(PointsPath[i].x, heightReplace, PointsPath[i].z);
        }
    }

    protected virtual bool ConditionStartDrag()
    {
        return Input.GetMouseButtonDown(indexMouseButton);
    }
}
