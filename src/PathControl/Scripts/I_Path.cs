/*
 * Anything exposing a settable array of path points.
 */
using UnityEngine;

public interface I_Path
{
    Vector3[] PointsPath { get; set; }
}
