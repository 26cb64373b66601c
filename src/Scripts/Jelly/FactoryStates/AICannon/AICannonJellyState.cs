/*
 * Holds a jelly cannon factory's state and reports each change to OnChange as an int.
 */
using UnityEngine;

public class AICannonJellyState : MonoBehaviour, I_StateOfBehaviour
{
    public enum FactoryState
    {
        Idle,
        Starting,
        Work,
        Ending,
        ReadyForAttack,
        Attack,
        Reload,
        /// <summary>
        /// Aliases share numbers with earlier members, so GetState cannot tell Empty from Idle or
        /// moveItem from Attack.
        /// </summary>
        Empty = Idle,
        StartingProcess = Starting,
        moveItem = Attack,
    }

    FactoryState stateFactory = FactoryState.Idle;

    /// <summary>
    /// Состояние завода с пробкой.
    /// </summary>
    public FactoryState State
    {
        get { return stateFactory; }
        set
        {
            if (stateFactory != value)
            {
                // Raised before the value is stored, so a handler reading State still sees the old
                // state.
                if (OnChange != null) OnChange((int)value);
                stateFactory = value;
            }
        }
    }


    public event System.Action<int> OnChange;
    public int GetState()
    {
        return (int)State;
    }
}
