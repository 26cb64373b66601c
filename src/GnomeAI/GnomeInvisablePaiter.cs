/*
 * Target-seeking gnome whose only target is the main camera. It appears at a random free grid
 * position, shows its projectile only while in the Action state, and reports each outcome through
 * OnCompleteAction. Success raises true and then calls OnDeath; failure, or cancelling while the
 * action task runs, raises false.
 */
using UnityEngine;
using Torvalio.AnimatorsController;
using System;

public class GnomeInvisablePaiter : GnomeHumanoidToTarget
{
    #region Inspector fields
    [SerializeField]
    AnimatorsController anim;
    [SerializeField]
    GameObject projectileInHand;
    #endregion
    #region Variables
    #endregion
    #region Properties
    #endregion
    #region Events
    public event Action<bool> OnCompleteAction;
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Unity API
    protected override void Awake()
    {
        base.Awake();
        transform.position = GridSystem.i.GetFreeRandomPosition();
    }
    #endregion
    #region Methods
    protected override void OnChangeAIState(GnomeState previewState, GnomeState currentState)
    {
        base.OnChangeAIState(previewState, currentState);
        projectileInHand.SetActive(currentState == GnomeState.Action);
    }
    public override void TryCancelCurrentTask()
    {
        // Checked before the base cancel, which cancels an enabled task.
        if (actionTask.enabled)
            CallEventCompleteAction(false);
        base.TryCancelCurrentTask();

    }
    protected override void OnFailureAction()
    {
        CallEventCompleteAction(false);
        base.OnFailureAction();
    }
    protected override void OnSucceesAction()
    {
        CallEventCompleteAction(true);
        OnDeath();
    }
    #region Extends
    protected override GameObject[] FindTargets()
    {
        return new GameObject[] { Camera.main.gameObject };
    }
    #endregion
    #region Aditional methods
    void CallEventCompleteAction(bool success)
    {
        if (OnCompleteAction != null)
            OnCompleteAction(success);
    }
    #endregion
    #endregion

    /// <summary>
    /// Scales both animation speed and action duration. With coeffModTime 2 the animation runs
    /// twice as fast and a 4-second timeAction becomes 2 seconds; repeated calls multiply.
    /// </summary>
    public void ModTimeAction(float coeffModTime)
    {
        anim.SpeedAnimation *= coeffModTime;
        characterAction.timeAction /= coeffModTime;
    }

}
