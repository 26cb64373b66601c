/*
 * Shock state on top of EnemyStateBase. The replacement mesh is parented to this object, and while
 * the state is active the Rigidbody, if present, is fully frozen, with its previous constraints
 * restored on exit.
 */
using UnityEngine;

public class EnemyShokState : EnemyStateBase
{
    Rigidbody _rigidBody;
    /// <summary>
    /// Constraints saved on enable and put back on disable.
    /// </summary>
    RigidbodyConstraints previewConstaints;
    protected override void Awake()
    {
        base.Awake();
        _rigidBody = GetComponent<Rigidbody>();

    }
    protected override void SetupParentsOnEnter()
    {
        base.SetupParentsOnEnter();
        replacedMesh.transform.parent = this.transform;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (_rigidBody != null)
        {
            previewConstaints = _rigidBody.constraints;
            _rigidBody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        if (_rigidBody != null) _rigidBody.constraints = previewConstaints;
    }
}
