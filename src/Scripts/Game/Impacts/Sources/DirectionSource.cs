using UnityEngine;

public interface IDirection
{
    Vector3 Direction { get; }
}

/// <summary>
/// Направление от источника к цели, без цели - вперед источника
/// </summary>
public class DirectionSource : MonoBehaviour, IDirection
{
    public Transform Target { get; set; }

    public Vector3 Direction
    {
        get { return Target != null ? (Target.position - transform.position).normalized : transform.forward; }
    }
}
