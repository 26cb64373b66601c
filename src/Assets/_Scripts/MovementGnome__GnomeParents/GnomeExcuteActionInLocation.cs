/*
 * A gnome that acts in place: every choice starts its action at once, and after countActions
 * results, successes or failures, it heads for the exit.
 */
using UnityEngine;

public class GnomeExcuteActionInLocation : GnomeHumanoidNotTarget
{
    int completedActionCount;
    [SerializeField]
    float timeReload = 1;
    [SerializeField]
    int countActions=3;
    //При выполнении этого действия в текущем месте - очиститеь предварительно логику

    protected override void ChoiceAction()
    {
        base.ChoiceAction();
        StartAction();
    }

  protected override  void OnSucceesAction()
    {
        completedActionCount++;
        // e.g. with countActions 3, a success, a failure and then a success end the work on the
        // third result.
        if (completedActionCount >= countActions)
        {
            OnCompleteMyWork();
            enabled = false;
        }
        else
        {
            State = GnomeState.Idle;
            // Successes wait timeReload in Idle before the next try.
            StartCoroutine(CallMetodAfterWait(ChoiceAction, timeReload));
        }
    }

    /// <summary>
    /// Failures below the limit retry through the base cycle, without the reload wait.
    /// </summary>
    protected override void OnFailureAction()
    {
        completedActionCount++;
        if (completedActionCount >= countActions)
        {
            OnCompleteMyWork();
            enabled = false;
        }else
        base.OnFailureAction();
    }
}
