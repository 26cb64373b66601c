using UnityEngine;

/// <summary>
/// Точка появления
/// </summary>
public class Position : MonoBehaviour
{
    public Vector3 position
    {
        get { return transform.position; }
    }
}
