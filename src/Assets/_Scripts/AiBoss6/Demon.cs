/*
 * Loops a demon boss through laugh, idle and action phases forever. Each phase sets State, which
 * raises OnChange with the new numeric value, and each timed phase starts the next coroutine when
 * its game-time wait ends. Completion of the action restarts the loop at laugh, whatever its
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Demon : MonoBehaviour,I_StateOfBehaviour
{
    [SerializeField]
    GameAction.ActionBase action;
    Boss_6_State state;
    public Boss_6_State State
    { get
        {
            return state;
        }
        set
        {
            // OnChange fires only on a real change, and before the field is updated.
            if (state!=value)
            {
                OnChange?.Invoke((int)value);
                state = value;
            }
        }
    }

    public event System.Action<int> OnChange;

    [SerializeField]
    float timeLaugh = 1;
    [SerializeField]
    float timeIdle = 1;
    public int GetState()
    {
        return (int)state;
    }
    private void Start()
    {
        LaunchProgrammActions();
    }




    void StartAction()
    {
        State = Boss_6_State.Action;
        action.StartAction(OnCompleteAction);
    }

    void OnCompleteAction(bool success)
    {
        LaunchProgrammActions();
    }

    void LaunchProgrammActions()
    {
        StartCoroutine(ProgrammWaitLaughState());
    }
    IEnumerator ProgrammWaitLaughState()
    {
        State = Boss_6_State.Laugh;
        yield return new MyYield( timeLaugh, TypeTime.GameTime);
        //After this state
        StartCoroutine(ProgrammWaitIdleState());
    }
    IEnumerator ProgrammWaitIdleState()
    {
        State = Boss_6_State.idle;
        yield return new MyYield( timeIdle, TypeTime.GameTime);
        //After this state
        StartAction();
    }



    public void OnGetHit()
    {
    }
}
/// <summary>
/// OnChange and GetState report these as 0, 1 and 2 in declaration order.
/// </summary>
public enum Boss_6_State
{
    Laugh,idle,Action
}
