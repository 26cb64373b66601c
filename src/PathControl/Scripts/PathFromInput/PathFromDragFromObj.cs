/*
 * Starts a drag only when the press also has lastRay hitting a collider in maskTarget.
 */
using UnityEngine;

public class PathFromDragFromObj : PathFromDrag
{
    [SerializeField]
    LayerMask maskTarget;

    protected override bool ConditionStartDrag()
    {
        return base.ConditionStartDrag() && Physics.Raycast(lastRay, out RaycastHit hit, Mathf.Infinity, maskTarget);
    }
}
