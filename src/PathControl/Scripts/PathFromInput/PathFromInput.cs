/*
 * Base for input-driven paths: adds a plain, overridable PointsPath array to the RayCast base and
 * empties it when the component is disabled.
 */
using UnityEngine;

public class PathFromInput : RayCast, I_Path
{
    Vector3[] pointsPath = new Vector3[0];

    

    public virtual Vector3[] PointsPath
    {
        get => pointsPath;
        set => pointsPath = value;
    }

    protected virtual void OnDisable()
    {
        PointsPath = new Vector3[0];
    }
}
