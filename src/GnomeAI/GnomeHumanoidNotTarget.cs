/*
 * Humanoid gnome whose action needs no target. It starts its serialized characterAction directly
 * and never reports its work as complete, so it keeps choosing actions.
 */
using UnityEngine;
public class GnomeHumanoidNotTarget : GnomeHumanoidAbstract {
    #region Inspector fields
    [SerializeField]
    protected GameAction.ActionBase characterAction;
    #endregion
    protected override GameAction.ActionBase actionTask { get { return characterAction; } }
    protected override void StartAction()
    {
        base.StartAction();
        characterAction.StartAction(callBackFromAction);
    }
    protected override void CheckRelevantCurrentTask()
    {
    }
    protected override bool IsCompleteMyWork()
    {
        return false;
    }
}
