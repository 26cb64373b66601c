/*
 * Makes a gnome whose action reports success immediately and then picks its next action.
 */
using UnityEngine;

public class GnomeWithBroom : GnomeHumanoidToTarget
{
    protected override void StartAction()
    {
        OnSucceesAction();
        TryChoiceAction();
    }

    /// <summary>
    /// Replaces the inherited cancel: clears the target, stops movement and all coroutines.
    /// </summary>
    public override void TryCancelCurrentTask()
    {
        Target = null;
        TransformBehaviour.Cancel();
        StopAllCoroutines();
    }
}
