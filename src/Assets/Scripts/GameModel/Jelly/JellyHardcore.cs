/*
 * Drives the black jelly, which hunts targets instead of leaving. A TimeInitiatorAction, ticked
 * from Update, repeatedly calls FindNewTarget, and setting Target sends the TransformTask toward
 * it. On arrival the jelly stops, enters ActionAtTarget and runs the ActionBase on the target,
 * then walks again when the action reports back. Disabling the ground behaviour also disables this
 * component, which halts Update and the periodic search until walking resumes. A fly state can be
 * applied from outside and suppresses the ground-hit reaction while it is active.
 */
using System.Collections.Generic;
using System.Linq;

using SearchTargets;
using Torvalio;
using UnityEngine;
using GameAction;
using System.Collections;

public class JellyHardcore : JellyBase, IReceivedImpactFly
{
    [SerializeField]
    private TimeInitiatorAction timeInitiatorAction;

    [SerializeField]
    private SearchBase strategySearchTargets;

    [SerializeField]
    private ActionBase action;

    [SerializeField]
    private EnemyFlyState flyState;

    private Transform target;
    [SerializeField]
    private float timeActionAtTarget = 1;

    public override JellyState State
    {
        get
        {
            return base.State;
        }

        set
        {
            // Death stops this component's pending coroutines and freezes the body before the
            // state changes, so no delayed move can put a dying jelly back to walking.
            if (value == JellyState.Death)
            {
                StopAllCoroutines();
                ApplyFreezphysics();
            }

            base.State = value;
        }
    }

    public override JellyColor Color { get { return JellyColor.black; } }

    public Transform Target
    {
        get { return target; }
        set
        {
            // Assigning the current target again does nothing; assigning null only clears it and
            // does not cancel a running move.
            if (target != value)
            {
                target = value;
                if (value != null)
                    StartMoveToTarget();
            }
        }
    }

    protected override bool conditionHitOnGround
    {
        get
        {
            return base.conditionHitOnGround && !flyState.enabled;
        }
    }

    protected override void Start()
    {
        base.Start();
        timeInitiatorAction.OnAction += FindNewTarget;
    }

    protected override void Update()
    {
        base.Update();
        // The timer advances only while this component is enabled.
        timeInitiatorAction.Update();
    }

    protected override void OnAnyColliderEnter(GameObject obj)
    {
        base.OnAnyColliderEnter(obj);
    }

    private void StartMoveToTarget()
    {
        transformBehaviour.Setup(Target, OnCompleteMoveToTarget);
    }

    private void FindNewTarget()
    {
        var targetsInfo = strategySearchTargets.Find();
        // Takes the first result; a null or empty result keeps the current target.
        if (targetsInfo != null && targetsInfo.Length > 0)
        {
            Target = targetsInfo.ElementAt(0).target.transform;
        }
    }

    private void OnCompleteMoveToNewPlace()
    {
        FindNewTarget();
    }

    private void OnCompleteMoveToTarget()
    {
        if (Target != null)
        {
            DisableBehaviourOnGround();
            State = JellyState.ActionAtTarget;
            action.StartAction(Target.gameObject, OnCompleteAction);
            // Cleared after the action starts, so a later search finding the same object counts as
            // a change and starts a new move.
            Target = null;
        }
    }

    private void OnCompleteAction(bool obj)
    {
        ToMoveState();
    }

    private IEnumerator ProgrammApplyImpactToTarget()
    {
        DisableBehaviourOnGround();
        State = JellyState.ActionAtTarget;
        yield return new MyYield(timeActionAtTarget, TypeTime.ApplicationTime);
        ToMoveState();
    }

    /// <summary>
    /// Replaces the base version: ToMoveState already applied ground physics, so this only looks
    /// for a target and re-enables Update.
    /// </summary>
    protected override void EnableBehaviourOnGround()
    {
        FindNewTarget();
        enabled = true;
    }

    protected override void DisableBehaviourOnGround()
    {
        base.DisableBehaviourOnGround();
        transformBehaviour.Cancel();
        // Disabling stops Update, so direction updates and the search timer pause too.
        enabled = false;
    }

    public void ApplyConvertToRagDoll(Vector3 vectorForce)
    {
        DisableBehaviourOnGround();
        State = JellyState.convertedRagdoll;
    }

    /// <summary>
    /// State becomes Death at once, and the object is destroyed half a second later.
    /// </summary>
    public void ToDeath()
    {
        State = JellyState.Death;
        Destroy(gameObject, 0.5f);
    }

    /// <summary>
    /// While flyState is enabled, conditionHitOnGround is false, so contacts do not start the
    /// ground-hit sequence.
    /// </summary>
    public void ApplyFly(Vector3 vectorForce, System.Action ExcuteExitState)
    {
        flyState.Init(vectorForce,ExcuteExitState);
        flyState.enabled = true;
    }
}
