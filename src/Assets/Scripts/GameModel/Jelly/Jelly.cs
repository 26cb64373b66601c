/*
 * Runs the shared life cycle of a jelly. A state machine over JellyState switches Rigidbody
 * settings, the TransformTask and the move-state behaviour, and reports every change through
 * OnChange as an int. A jelly starts in Fly and turns to hitOnGround on its first contact. About
 * 0.3 s of game time later it enters a move state, where Update recomputes its direction from the
 * frame-to-frame displacement. Dragging, mixing, stun and electric shock take it out of the move
 * states and back through the same State setter and ToMoveState. Subclasses change the color, the
 * ground condition and what the ground behaviour does.
 */
using System.Collections;
using System.Collections.Generic;
using Torvalio;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class JellyBase : MonoBehaviour, I_StateOfBehaviour, IReceivedImpactMechanism
{

    [SerializeField]
    protected TransformTask transformBehaviour;
    [SerializeField]
    private MonoBehaviour behaviourInMoveState;

    protected Rigidbody _rigidbody;
    private Vector3 previousPos;

    /// <summary>
    /// Default Fly; setting Fly again does nothing, since the setter acts only on change.
    /// </summary>
    private JellyState state = JellyState.Fly;

    /// <summary>
    /// Base jellies report black and ignore writes; JellyNormal stores a real color.
    /// </summary>
    public virtual JellyColor Color
    {
        get { return JellyColor.black; }
        set { }
    }
    public virtual JellyState State
    {
        get { return state; }
        // Side effects run before the field is updated, so code they call still reads the old
        // State; OnChange is raised last.
        set
        {
            if (state != value)
            {
                if (value == JellyState.Fly)
                {
                    // Fly clears drag, locks rotation and pushes the jelly up with a force of 150.
                    ApplyFlyPhysics();
                    behaviourInMoveState.enabled = false;
                }

                if (value == JellyState.Dragable)
                {
                    ApplyFreezphysics();
                    DisableBehaviourOnGround();
                }

                if (value == JellyState.convertedRagdoll)
                {
                    DisableBehaviourOnGround();
                }

                // The mix state freezes the body and schedules the same delayed move start as a
                // ground hit.
                if (value == JellyState.mix)
                {
                    StartCoroutine(ProgrammExitFromRetentionState());
                    _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                }

                if (value == JellyState.EnterStun)
                {
                    _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                }

                state = value;

                CallEventChangeState(value);
            }
        }
    }

    /// <summary>
    /// Used by Update and by JellyNormal to allow dragging while walking.
    /// </summary>
    protected bool isMoveState
    {
        get
        {
            return State == JellyState.MoveUp ||
                   State == JellyState.MoveRight ||
                   State == JellyState.MoveLeft ||
                   State == JellyState.MoveDown;
        }
    }
    protected virtual bool conditionHitOnGround
    {
        get { return State == JellyState.Fly && State != JellyState.mix; }
    }

    /// <summary>
    /// Carries the new state cast to int, the same value GetState returns.
    /// </summary>
    public event System.Action<int> OnChange;

    protected virtual void Awake()
    {
        // State changes touch _rigidbody, so State must not be set before Awake.
        _rigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void Start()
    {
        // Announces the current state once, so listeners get it even if it never changes.
        CallEventChangeState(State);
    }

    protected virtual void Update()
    {
        // Direction is recomputed only while already walking; other states stay until set
        // explicitly.
        if (isMoveState)
        {
            State = CalculateStateOfMove();
        }

        // Stored every frame, so the next direction check sees one frame of motion.
        previousPos = transform.position;
    }

    protected void OnTriggerEnter(Collider collider)
    {
        OnAnyColliderEnter(collider.gameObject);
    }

    protected void OnCollisionEnter(Collision collision)
    {
        OnAnyColliderEnter(collision.gameObject);
    }

    protected virtual void OnAnyColliderEnter(GameObject obj)
    {
        // Only a contact while flying counts; contacts in other states do nothing here.
        if (conditionHitOnGround)
        {
            State = JellyState.hitOnGround;
            StartCoroutine(ProgrammExitFromRetentionState());
        }
    }

    private void ApplyGroundPhysics()
    {
        // A drag of 1e9 stops rigidbody velocity almost at once, so forces barely move the body on
        // the ground.
        _rigidbody.drag = 1e+09f;
        _rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    }

    private void ApplyFlyPhysics()
    {
        _rigidbody.drag = 0;
        _rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        _rigidbody.AddForce(Vector3.up * 150);
    }

    protected void ApplyFreezphysics()
    {
        _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    protected virtual void EnableBehaviourOnGround()
    {
        ApplyGroundPhysics();
    }

    protected virtual void DisableBehaviourOnGround()
    {
        transformBehaviour.Cancel();
        behaviourInMoveState.enabled = false;
    }

    /// <summary>
    /// Compares the displacement since previousPos with four axis directions using a 60° cone, and
    /// later checks override earlier ones. A diagonal within 60° of both right and forward
    /// therefore ends as MoveDown. Motion toward back, or outside every cone, gives MoveUp.
    /// </summary>
    private JellyState CalculateStateOfMove()
    {
        var currentPos = transform.position;
        var normalPos = currentPos - previousPos;
        JellyState calculateState = JellyState.MoveUp;
        float maximumAngleToDetectState = 60;

        if (Vector3.Angle(normalPos.normalized, Vector3.right) < maximumAngleToDetectState)
        {
            calculateState = JellyState.MoveRight;
        }
        if (Vector3.Angle(normalPos.normalized, Vector3.left) < maximumAngleToDetectState)
        {
            calculateState = JellyState.MoveLeft;
        }

        if (Vector3.Angle(normalPos.normalized, Vector3.back) < maximumAngleToDetectState)
        {
            calculateState = JellyState.MoveUp;
        }

        if (Vector3.Angle(normalPos.normalized, Vector3.forward) < maximumAngleToDetectState)
        {
            calculateState = JellyState.MoveDown;
        }

        return calculateState;
    }

    /// <summary>
    /// Ground physics first, then the direction state, then the subclass ground behaviour and the
    /// move component.
    /// </summary>
    protected void ToMoveState()
    {
        ApplyGroundPhysics();
        State = CalculateStateOfMove();
        EnableBehaviourOnGround();
        behaviourInMoveState.enabled = true;
    }

    protected virtual void CallEventChangeState(JellyState value)
    {
        if (OnChange != null)
            OnChange.Invoke((int)value);
    }

    /// <summary>
    /// Waits 0.3 s of game time; if the jelly was put InFactory meanwhile, it stays there.
    /// </summary>
    private IEnumerator ProgrammExitFromRetentionState()
    {
        yield return new MyYield(0.3f, TypeTime.GameTime);
        if (State != JellyState.InFactory)
            ToMoveState();
    }

    /// <summary>
    /// Steps 1 to 4 must arrive in order: each step from 2 on advances only from the state the
    /// previous step set. The whole sequence is ignored while the jelly is dragged or flying.
    /// </summary>
    public void ApplyStun(int newState)
    {
        if (State == JellyState.Dragable || State == JellyState.Fly)
            return;

        // Example: step 1 then step 3 leaves the jelly in EnterStun, since step 3 needs LoopStun.
        switch (newState)
        {
            case 1:
                State = JellyState.EnterStun;
                DisableBehaviourOnGround();
                break;
            case 2:
                if (State == JellyState.EnterStun)
                    State = JellyState.LoopStun;
                break;
            case 3:
                if (State == JellyState.LoopStun)
                    State = JellyState.ExitStun;
                break;
            case 4:
                if (State == JellyState.ExitStun)
                    ToMoveState();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike stun there is no guard: step 1 always shocks, steps 2 and 3 do nothing, and step 4
    /// restarts walking as MoveLeft, which Update then corrects from the real motion.
    /// </summary>
    public void ApplyElectroShock(int newState)
    {
        switch (newState)
        {
            case 1:
                State = JellyState.electroShok;
                DisableBehaviourOnGround();
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                State = JellyState.MoveLeft;
                EnableBehaviourOnGround();
                behaviourInMoveState.enabled = true;
                break;
            default:
                break;
        }
    }

    public void ApplyConvertToAnotherContent()
    {

    }

    public void ApplyInjury()
    {
    }

    public void ApplyRevertInjury()
    {
    }

    public void ApplyDestroy()
    {
        Destroy(gameObject);
    }

    public int GetState()
    {
        return (int)State;
    }
}
