/*
 * Item that, once taken by an enemy, waits, runs a configured action, and then goes through attack
 * and reload before returning to the location. Each step is scheduled by a coroutine that waits
 * through MyYield in game time. Every transition goes through StateMechanism, which raises the
 * critical-change and OnChange events. The mechanism state is exposed both through IMechanismState
 * and, as an int, through I_StateOfBehaviour.
 */
using System;
using System.Collections;
using Impacts;
using SomeAction;
using UnityEngine;

[RequireComponent(typeof(ImpactReceivedBase))]
public class Lure : Item, IMechanismState, I_StateOfBehaviour
{
    [SerializeField]
    float time;

    [SerializeField] SomeActionBase action;
    [SerializeField] bool destroyAfterAction;



    MechanismState mechanismState = MechanismState.ReadyForAttack;






    [SerializeField] float timeReload = 2f;
    [SerializeField] float timeDeley = 2f;
    [SerializeField] bool removeItemAfterAction = true;






    #region IMechanismState 


    public MechanismState StateMechanism
    {
        get
        {
            return mechanismState;
        }
        set
        {
            // Events fire only on an actual change and before the field is written, so listeners
            // that read StateMechanism during the callback still see the old state.
            if (mechanismState != value)
            {

                // Вызываем эвент критического события
                CallOnCriticalChanges();

                if (OnChange != null)
                    OnChange(((int)value));
                mechanismState = value;
            }
        }

    }



    /// <summary>
    /// The explicit interface property forwards to StateMechanism, so writes made through
    /// IMechanismState raise the same events.
    /// </summary>
    MechanismState IMechanismState.State
    {
        get
        {
            return StateMechanism;
        }
        set
        {
            StateMechanism = value;
        }
    }


    public void DestroyMe()
    {

        // Вызываем эвент выхода из игры
        CallEventExit();

        Destroy(gameObject);
    }
    #endregion



    #region I_StateOfBehaviour

    public event Action<int> OnChange;
    public int GetState()
    {
        return (int)StateMechanism;
    }

    #endregion

    protected override Transform pivotStorage
    {
        get
        {
            return LocationPath.i.pivotCandy;
        }
    }


    protected override void Start()
    {
        base.Start();
        Cell cell;
        // When the grid reports the cell at this position as not free, that cell's Obj reference
        // is cleared.
        if (!GridSystem.i.ChekFreeCellByPosition(transform.position, out cell))
            cell.Obj = null;


        this.transform.parent = null;



        // The field already starts as ReadyForAttack, so this assignment raises no events unless
        // something changed the state earlier.
        StateMechanism = MechanismState.ReadyForAttack;

    }


    protected override void OnChangeStateItem(StateItem previewState, StateItem currentState)
    {
        base.OnChangeStateItem(previewState, currentState);
        if (currentState == StateItem.inEnemy)
        {
            // Example with timeDeley 2, time 1 and timeReload 2: Attack begins 2 seconds after the
            // item enters the enemy, Reload at 3, and ReadyForAttack with the item back onLocation
            // at 5.
            StartCoroutine(ProgrammExcuteAfterDeley(OnCompleteDeley, timeDeley));

            StateMechanism = MechanismState.TransformToTarget;
        }

        if (currentState == StateItem.inActionProcess)
        {
            StartCoroutine(ProgrammExcuteAfterDeley(OnCompleteDeley, 0.01f));
        }

    }

    void OnCompleteDeley()
    {
        StateMechanism = MechanismState.Attack;
        ExcuteAction();
        StartCoroutine(ProgrammExcuteAfterDeley(OnCompleteAttack, time));
    }



    void OnCompleteAttack()
    {
        StateMechanism = MechanismState.Reload;
        StartCoroutine(ProgrammExcuteAfterDeley(OnCompleteReload, timeReload));
    }



    IEnumerator ProgrammExcuteAfterDeley(Action metod, float timeDeley)
    {
        yield return new MyYield(timeDeley, TypeTime.GameTime);
        metod();
    }






    void OnCompleteReload()
    {
        StateMechanism = MechanismState.ReadyForAttack;
        StateItem = StateItem.onLocation;
    }

    void ExcuteAction()
    {
        action.Excute();
        if (removeItemAfterAction)
        {
            // DontRequireReceiver keeps the broadcast from logging an error when nothing in the
            // root's hierarchy handles RemoveAllItems.
            transform.root.gameObject.BroadcastMessage("RemoveAllItems", SendMessageOptions.DontRequireReceiver);
        }

        // Destroying the object also stops its coroutines, so with destroyAfterAction set, the
        // reload step scheduled after the action never runs.
        if (destroyAfterAction)
            Destroy(gameObject);
    }



    [ContextMenu("StartProgramActivate")]
    void InvokeStartProgramActivate()
    {
        // Runs the attack cycle at once from the Inspector context menu, skipping the initial
        // delay.
        OnCompleteDeley();
    }
}
