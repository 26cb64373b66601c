/*
 * Item that periodically searches for targets and moves toward the first one found, returning to
 * its starting point when none remain. The time initiator calls UpdateState on its schedule, as do
 * critical changes reported by the current target and each finished move. Every call re-runs the
 * search and assigns Target, whose setter starts the move and rebinds the target's event
 * listeners. A pivot object created in Start marks the home position and is handed to the search
 * strategy; it is destroyed along with this object.
 */
using System;
using Torvalio;
using SearchTargets;
using UnityEngine;

public class MoveToTargetsBehaviour : Item, I_StateOfBehaviour, IMechanismState
{

    StateOfMover stateMover;

    [SerializeField] TimeInitiatorAction timeInitiatorAction;
    [SerializeField] SearchBase strategySearchTargets;
    [SerializeField] TransformTask baseTransformBehaviour;


    Transform target;
    IExtensibleBehaviour targetExtensibleBehaviour;






    MechanismState mechanismState;

    Transform startPivot;


    public StateOfMover StateMover
    {
        get
        {
            return stateMover;
        }

        set
        {
            // OnChange receives the new value before the field is updated.
            if (stateMover != value)
            {
                if (OnChange != null)
                    OnChange((int)value);
                stateMover = value;
            }
        }
    }


    public Transform Target
    {
        get
        {
            return target;
        }

        set
        {
            // Assigning the same transform again skips the move setup, so a running move is not
            // restarted; a null target sends the mover back to the pivot.
            if (value != target)
            {
                if (value != null)
                {
                    mechanismState = MechanismState.Attack;
                    StateMover = StateOfMover.move;
                    baseTransformBehaviour.Setup(value, OnCompleteMoveToTarget);
                    // Listeners on the previous target are dropped before subscribing to the new
                    // one, so the previous target's events stop reaching this object.
                    TryRemoveListenerTargetChanges();
                    TryAddListenerToTargetChanges(value.gameObject);
                }
                else
                {
                    GoToPivot();
                }
            }

            target = value;
        }
    }

    void GoToPivot()
    {
        mechanismState = MechanismState.ReadyForAttack;
        baseTransformBehaviour.Setup(startPivot, OnCompleteMoveToPivot);
    }

    protected void TryRemoveListenerTargetChanges()
    {
        if (targetExtensibleBehaviour != null)
        {
            targetExtensibleBehaviour.OnCriticalChanges -= OnCriticalChangesTarget;

            targetExtensibleBehaviour.OnExit -= OnDestroyTarget;
        }

    }


    //get event changes 
    protected void TryAddListenerToTargetChanges(GameObject _target)
    {

        if (_target != null)
        {
            targetExtensibleBehaviour = ExtensionGameObject.GetInterface<IExtensibleBehaviour>(_target);

            if (targetExtensibleBehaviour != null)
            {
                targetExtensibleBehaviour.OnCriticalChanges += OnCriticalChangesTarget;

                targetExtensibleBehaviour.OnExit += OnDestroyTarget;


            }
        }
    }

    void OnCriticalChangesTarget()
    {
        UpdateState();
    }

    /// <summary>
    /// When the target leaves the game, the mover heads home; StateMover stays at move until that
    /// trip completes and OnCompleteMoveToPivot sets it to idle.
    /// </summary>
    void OnDestroyTarget()
    {
        GoToPivot();
    }


    MechanismState IMechanismState.State
    {
        get
        {
            return mechanismState;
        }
        set
        {
            mechanismState = value;
        }
    }


    void IMechanismState.DestroyMe()
    {

        // Вызываем эвент выхода из игры
        CallEventExit();



        Destroy(gameObject);
    }

    #region I_StateOfBehaviour

    public event Action<int> OnChange;
    public int GetState()
    {
        return (int)StateMover;
    }

    #endregion

    #region behaviour base

    protected override void Awake()
    {
        base.Awake();

    }
    protected override void Start()
    {
        // реализация паттерна Обхекта Нулл - не назначенная цель является фейковым объектом
        startPivot = new GameObject("pivot candy scare mover").transform;
        // The pivot is a separate root object, so it stays at the spawn position while this object
        // moves.
        startPivot.position = transform.position;

        strategySearchTargets.TransformPivot = startPivot;

        base.Start();
    }
    private void OnEnable()
    {
        // The subscription is added in OnEnable and removed in OnDisable, and Unity does not call
        // Update on a disabled component, so a disabled mover neither ticks the timer nor reacts
        // to it.
        timeInitiatorAction.OnAction += UpdateState;
    }
    private void OnDisable()
    {
        timeInitiatorAction.OnAction -= UpdateState;
    }
    public void Update()
    {
        timeInitiatorAction.Update();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        TryRemoveListenerTargetChanges();
        Destroy(startPivot.gameObject);
    }
    #endregion

    void UpdateState()
    {
        FindNewTarget();
    }
    void OnCompleteMoveToTarget()
    {
        FindNewTarget();

    }
    void OnCompleteMoveToPivot()
    {
        StateMover = StateOfMover.idle;
    }


    void FindNewTarget()
    {
        TargetInfo[] targets = strategySearchTargets.Find();

        // A null or empty result sets Target to null, which sends the mover home.
        if (targets != null && targets.Length > 0)
            Target = targets[0].target.transform;
        else
            Target = null;
    }


    public enum StateOfMover
    {
        idle = 0,
        move
    }



}
