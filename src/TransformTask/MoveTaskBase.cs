using UnityEngine;

/// <summary>
/// Движение к цели по прямой со скоростью Speed, выполнено на расстоянии valueCompletedAction
/// </summary>
[AddComponentMenu("Torvalio/TransformTask/Move")]
public class MoveTaskBase : TransformTask
{
    public override bool conditionOnComplete
    {
        get => Vector3.Distance(ControlTransform.position, TargetPosition) <= valueCompletedAction;
        set => base.conditionOnComplete = value;
    }

    protected override void Work(float deltaTime)
    {
        ControlTransform.position = Vector3.MoveTowards(ControlTransform.position, TargetPosition, Speed * deltaTime);
    }
}
