using UnityEngine;

/// <summary>
/// Толкает свое тело заданной силой (в локальных осях)
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AddForce : MonoBehaviour
{
    [SerializeField] private Vector3 force = Vector3.forward;
    [SerializeField] private ForceMode mode = ForceMode.Impulse;

    public void Add()
    {
        GetComponent<Rigidbody>().AddForce(transform.TransformDirection(force), mode);
    }
}
