/*
 * Humanoid gnome that works on targets found by a SearchBase strategy. It picks the first
 * candidate, walks to it, runs its ToTarget action on it and counts successes. Assigning Target is
 * the hub: it decides between finishing and moving, and it moves the subscription to the target's
 * OnCriticalChanges and OnExit events, so a change or removal of the target triggers a new
 * CheckSituation. The target is cleared on success, failure, cancellation, reset and destruction.
 * With notRepeatTarget set, each completed target is ignored in later searches.
 */
using UnityEngine;
using SearchTargets;
using System.Collections.Generic;
using System.Linq;
using System;

public class GnomeHumanoidToTarget : GnomeHumanoidAbstract
{
    #region Fields


    #region Inspector fields
    [Header("Targets")]
    [SerializeField]
    SearchBase strategySearchTargets;
    [SerializeField]
    protected GameAction.ToTarget characterAction;
    /// <summary>
    /// Work counts as complete once this many actions have succeeded; the default is 500.
    /// </summary>
    [Tooltip("Максимальное количество успешновыполненных действий над целью")][SerializeField ]
    private int maxCountTargetCompleted = 500;
    [Tooltip("Если выбрано - то гном будет совершать действие над одной целью только единожды")]
    [SerializeField]
    bool notRepeatTarget;
    #endregion

    #region Variables
    private int currentCountTargetCompleted = 0;
    /// <summary>
    /// Filled only when notRepeatTarget is set; entries are never removed, so a completed target
    /// stays excluded for this gnome's lifetime.
    /// </summary>
    List<GameObject> listIgnoreTargets = new List<GameObject>();
    GameObject target;
    IExtensibleBehaviour targetExtensibleBehaviour;
    #endregion
    #endregion

    #region Properties
    protected override GameAction.ActionBase actionTask { get { return characterAction; } }
    public GameObject Target
    {
        get { return target; }
        set
        {
            // Work runs only on a real change. A non-null target triggers OnChangeCurrentTarget
            // before the listeners move from the old target to the new one; a null target just
            // unsubscribes.
            if (target != value)
            {
                target = value;
                if (value != null)
                    OnChangeCurrentTarget(value);
                TryRemoveListenerTargetChanges();
                TryAddListenerToTargetChanges(value);
                target = value;
            }
        }
    }
    #endregion
    #region Methods

    protected virtual void OnChangeCurrentTarget(GameObject _target)
    {
        // Target is non-null here, so this ends work only when the success count has reached
        // maxCountTargetCompleted.
        if (IsCompleteMyWork())
        {
            OnCompleteMyWork();
        }
        else
        {
            GoToTarget();
        }
    }
    #region Extends
    protected override void StartAction()
    {
        base.StartAction();
        // Listening stops once the action starts, so changes on the target no longer cause
        // re-evaluation during the action.
        TryRemoveListenerTargetChanges();
        characterAction.StartAction(Target, callBackFromAction);
    }
    protected virtual void GoToTarget()
    {
        // Moves toward the target's transform; arrival calls OnCompleteMoveToTarget.
        TransformBehaviour.Setup(Target.transform, OnCompleteMoveToTarget);
        ToMoveState();
    }
    protected override void OnDestroy()
    {
        Target = null;
    }
    protected override void ResetCurrentProgress()
    {
        base.ResetCurrentProgress();
        Target = null;
    }
    protected override bool IsCompleteMyWork()
    {
        return Target == null || currentCountTargetCompleted >= maxCountTargetCompleted;
    }
    protected override void ChoiceAction()
    {
        Target = FindTarget();

        base.ChoiceAction();
    }
    protected override void CheckSituation()
    {
        // Without a target a new search runs; with one, CheckRelevantCurrentTask may switch to a
        // different candidate.
        if (Target == null)
        {
            Target = FindTarget();
        }
        else
        {
            CheckRelevantCurrentTask();
        }
        base.CheckSituation();
    }
    protected override void CheckRelevantCurrentTask()
    {
        // The first search result counts as the best. If it differs from the current target, the
        // target switches, and a null result clears it.
        GameObject _target = FindTarget();
        if (Target != _target)
        {
            Target = _target;
        }
    }
    protected override void OnSucceesAction()
    {
        currentCountTargetCompleted++;
        // The success counter rises before the target is cleared, so IsCompleteMyWork sees the new
        // count.
        if (notRepeatTarget)
            listIgnoreTargets.Add(Target);
        Target = null;
        base.OnSucceesAction();
    }
    protected override void OnFailureAction()
    {
        Target = null;
        base.OnFailureAction();
    }
    public override void TryCancelCurrentTask()
    {
        Target = null;
        base.TryCancelCurrentTask();
    }
    #endregion
    GameObject FindTarget()
    {
        GameObject[] targets = FindTargets();
        // Null or empty results give no target.
        return targets != null && targets.Length > 0 ? targets[0] : null;
    }
    protected virtual GameObject[] FindTargets()
    {
        TargetInfo[] infos = strategySearchTargets.Find();
        GameObject[] result = infos.Select(a => a.target).ToArray();

        if (notRepeatTarget)
        {
            // Example: if the search returns A and B, and A was completed earlier, only B remains.
            result = result.Where(a => !listIgnoreTargets.Contains(a)).ToArray();
        }
        return result;
    }

    protected virtual void OnCriticalChangesTarget()
    {
        CheckSituation();
    }
    /// <summary>
    /// CheckSituation is deferred by one frame through CallMetodInNextFrame rather than run inside
    /// the target's OnExit call.
    /// </summary>
    void OnDestroyTarget()
    {
        if (gameObject != null)
        {
            StartCoroutine(CallMetodInNextFrame(CheckSituation));
        }
    }
    protected void TryRemoveListenerTargetChanges()
    {
        if (targetExtensibleBehaviour != null)
        {
            targetExtensibleBehaviour.OnCriticalChanges -= OnCriticalChangesTarget;
            targetExtensibleBehaviour.OnExit -= OnDestroyTarget;
        }
    }
    protected void TryAddListenerToTargetChanges(GameObject _target)
    {
        if (_target != null)
        {
            // Targets that lack IExtensibleBehaviour are still used but give no change
            // notifications.
            targetExtensibleBehaviour = Torvalio.ExtensionGameObject.GetInterface<IExtensibleBehaviour>(_target);
            if (targetExtensibleBehaviour != null)
            {
                targetExtensibleBehaviour.OnCriticalChanges += OnCriticalChangesTarget;
                targetExtensibleBehaviour.OnExit += OnDestroyTarget;
            }
        }
    }

    #endregion
}
