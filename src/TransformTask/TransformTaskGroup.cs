/*
 * Runs a set of child TransformTasks as one task. Each control transform, Setup target and Cancel
 * is passed on to every child. Children are always set up with OnCompleteChildWork as their
 * callback, so each child that finishes triggers a completion check. The initiator's OnAction
 * event triggers the same check; that event is subscribed only while the group is enabled, and the
 * initiator is ticked from the group's Update. When repeatIfNotCompleteTask is set, the check
 * restarts one unfinished child against the group's current target.
 */
using System;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Torvalio/TransformTask/Group")]
public class TransformTaskGroup : TransformTask
{
    [SerializeField]
    private TimeInitiatorAction initiator;

    [SerializeField]
    private bool repeatIfNotCompleteTask = true;

    [SerializeField]
    private TransformTask[] behavioursTransform = new TransformTask[0];

    public override Transform ControlTransform
    {
        get => base.ControlTransform;
        // The children receive the new transform before the base setter stores it for the group.
        set
        {
            foreach (TransformTask behavour in behavioursTransform)
            {
                behavour.ControlTransform = value;
            }
            base.ControlTransform = value;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        initiator.OnAction += ChekConditionCompletedBehavior;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        initiator.OnAction -= ChekConditionCompletedBehavior;
    }

    protected override void Update()
    {
        base.Update();
        initiator.Update();
    }

    public override void Setup(Transform target)
    {
        base.Setup(target);
        foreach (TransformTask behavour in behavioursTransform)
        {
            // The caller's callback goes only to the base, and children get OnCompleteChildWork
            // instead.
            behavour.Setup(target, OnCompleteChildWork);
        }

    }
    public override void Setup(Transform target, Action newCallBAck)
    {
        base.Setup(target, newCallBAck);
        foreach (TransformTask behavour in behavioursTransform)
        {
            behavour.Setup(target, OnCompleteChildWork);
        }
    }

    public override void Setup(Vector3 newTargetPoint)
    {
        base.Setup(newTargetPoint);
        foreach (TransformTask behavour in behavioursTransform)
        {
            behavour.Setup(newTargetPoint, OnCompleteChildWork);
        }
    }

    public override void Setup(Vector3 newTargetPoint, Action newCallBack)
    {
        base.Setup(newTargetPoint, newCallBack);
        foreach (TransformTask behavour in behavioursTransform)
        {
            behavour.Setup(newTargetPoint, OnCompleteChildWork);
        }
    }

    public override void Cancel()
    {
        base.Cancel();
        foreach (TransformTask behavour in behavioursTransform)
        {
            behavour.Cancel();
        }
    }

    void OnCompleteChildWork()
    {
        ChekConditionCompletedBehavior();
    }

    public override bool conditionOnComplete
    {
        // The group counts as complete only when every child is both disabled and complete, and
        // with no children All returns true. The setter writes a base value that this getter
        // ignores.
        get => behavioursTransform.All(a => !a.enabled && a.conditionOnComplete);
        set => base.conditionOnComplete = value;
    }

    [ContextMenu("ChekConditionCompletedBehavior")]
    void ChekConditionCompletedBehavior()
    {
        if (!repeatIfNotCompleteTask)
        {
            return;
        }

        // At most one child is restarted per call: the first one that is disabled but not
        // complete. It is set up on CurrentTarget when that is set, otherwise on TargetPosition.
        if (behavioursTransform.Any(a => !a.enabled && !a.conditionOnComplete))
        {
            var behavioour = behavioursTransform
                .First(a => !a.enabled && !a.conditionOnComplete);
            if (CurrentTarget != null)
            {
                behavioour.Setup(CurrentTarget, OnCompleteChildWork);
            }
            else
            {
                behavioour.Setup(TargetPosition, OnCompleteChildWork);
            }
        }
    }
}
