/*
 * Turns the controlled transform to face its target on the horizontal plane, then moves it as the
 * base task does.
 */
using UnityEngine;

/// <summary>
/// Движение к цели, повернувшись в сторону движения
/// </summary>
[AddComponentMenu("Torvalio/TransformTask/MoveAndLook")]
public class MoveTask : MoveTaskBase
{
    protected override void Work(float deltaTime)
    {
        Vector3 direction = TargetPosition - ControlTransform.position;
        direction.y = 0f;
        // Skips turning when almost at the target, so the transform never looks along a near-zero
        // direction.
        if (direction.sqrMagnitude > 0.0001f)
            ControlTransform.rotation = Quaternion.LookRotation(direction);
        base.Work(deltaTime);
    }
}
