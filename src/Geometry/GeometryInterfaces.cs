/*
 * Read-only contracts for sphere, cube and angle queries, plus a serializable set of per-axis
 * flags.
 */
using UnityEngine;

public interface I_Sphere
{
    Vector3 Position { get; }
    float Radius { get; }
}

public interface I_Cube
{
    Vector3 Position { get; }
    Vector3 Size { get; }
}

public interface I_Angle
{
    Vector3 GetDirectionAngle();
    float GetLengthAngle();
    float GetAngle();
    Vector3 GetPosition();
}

[System.Serializable]
public class BoolVector
{
    public bool x;
    public bool y;
    public bool z;
}
