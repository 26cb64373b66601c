/// <summary>
/// Named directions, axes, and where a point lies relative to a triangle.
/// </summary>
public enum TypeVector
{
    Forward,
    Back,
    Left,
    Right,
    Up,
    Down,
    One,
    Zero,
    BackUp,
    ForwardUp
}

public enum TypeAxis
{
    X,
    Y,
    Z
}

public enum TypePlacePointInTriange
{
    inTriangle,
    OnEdjeTriangle,
    OutTriangle
}
