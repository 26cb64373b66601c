/*
 * Each frame with two or more touches, turns up to maxCountToch touches into world points using
 * ScreenPointToWorldPoint with mask, and can close the loop back to the first touch. With fewer
 * touches the path is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Torvalio;

public class PathFromToches : PathFromInput
{
    [SerializeField]
    int maxCountToch = 2;

    [SerializeField]
    float heightReplace = 1;

    [SerializeField]
    bool isLoopLine = true;

    protected override void Update()
    {
        base.Update();

        if(Input.touches.Length > 1)
        {
            PointsPath = ConvertTochesInPoints();
        }
        else
        {
            PointsPath = new Vector3[0];
        }
    }

    Vector3[] ConvertTochesInPoints()
    {
        var resultPoints = new List<Vector3>();
        resultPoints.Clear();

        for (int i = 0; i < Mathf.Min(Input.touches.Length, maxCountToch); i++)
        {
            var raycast = Input.touches[i].ScreenPointToWorldPoint(mask);
            resultPoints.Add(raycast.point + raycast.normal * heightReplace);
        }

        // With the default maxCountToch of 2 and three touches, the result is touch 0, touch 1,
        // touch 0; the third touch only triggers the closing point.
        if(isLoopLine && Input.touches.Length >= 3)
        {
            var raycast = Input.touches[0].ScreenPointToWorldPoint(mask);
            resultPoints.Add(raycast.point + raycast.normal * heightReplace);
        }

        // The y of each point is replaced by heightReplace, which overrides the normal offset
        // added above.
        for (int i = 0; i < resultPoints.Count; i++)
        {
            resultPoints[i] = new Vector3(resultPoints[i].x, heightReplace, resultPoints[i].z);
        }

        return resultPoints.ToArray();
    }
}
