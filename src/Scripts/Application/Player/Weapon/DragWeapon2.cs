/*
 * Turns the start of a drag into a push: the last screen delta, mirrored onto the ground plane and
 * tilted upward, becomes the force direction applied to the dragged object.
 */
using UnityEngine;
using Torvalio;

/// <summary>
/// управление метательным оружием
/// </summary>
public class DragWeapon2 : RayCastDrag
{
    [SerializeField] private Impacts.SourceImpactsToRagdool sourceImpacts;

    protected override void OnStartDrag()
    {
        base.OnStartDrag();

        // Screen x maps to world x and screen y to world z, both negated, so the push opposes the
        // drag direction.
        var currentDrawVelosityToVectorForce = new Vector3(lastDeltaPositionNormalized.normalized.x * -1, 0, lastDeltaPositionNormalized.normalized.y * -1).normalized;

        // Аддитивная поправка
        var vertDelta = 0.4f;
        // 40% blend toward up; for (1,0,0) this gives (0.6,0.4,0), which is left unnormalized.
        var pushordDown = Vector3.Lerp(currentDrawVelosityToVectorForce, Vector3.up, vertDelta);

        sourceImpacts.Init(pushordDown);

        sourceImpacts.ApplyImpactToTargets(new TargetInfo(TargetDrag, 1));
    }
}
