/*
 * Caches the main camera's PhysicsRaycaster in Awake and replaces its event mask with this
 * component's mask at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OverrideMaskRayCast : MonoBehaviour
{
    [SerializeField] private LayerMask mask;

    private PhysicsRaycaster raycaster;

    private void Awake()
    {
        raycaster = Camera.main.GetComponent<PhysicsRaycaster>();
    }

    private void Start()
    {
        raycaster.eventMask = mask;
    }
}
