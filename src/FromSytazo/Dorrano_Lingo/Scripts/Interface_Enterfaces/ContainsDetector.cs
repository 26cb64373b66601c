/*
 * Base for detectors that count objects inside some area; subclasses write CountContainsObjects
 * and this class turns changes of the count into events. onEnter and onExit fire on any rise or
 * fall of the count. OnChange, onFirstEnter and onLastExit fire only when the count crosses
 * between zero and non-zero, and GetState returns 1 while something is inside and 0 otherwise.
 */
using UnityEngine;

public abstract class ContainsDetector : MonoBehaviourFixUpdate, I_StateOfBehaviour
{
    [SerializeField]
    bool isContainsObjects;
    int state;
    int countContainsObjects;
    public int GetState()
    {
       return state;
    }
    public event System.Action<int> OnChange;
    public event System.Action onEnter;
    public event System.Action onExit;

    public event System.Action onFirstEnter;
    public event System.Action onLastExit;

    bool IsContainsObjects
    {
        get { return isContainsObjects; }
        set
        {
            if (isContainsObjects != value)
            {
                state = value == true ? 1 : 0;

                if (OnChange != null)
                    OnChange(state);
                if (value)
                {
                    if (onFirstEnter != null)
                        onFirstEnter();
                }
                else
                    if (onLastExit != null)
                    onLastExit();
            }
            isContainsObjects = value;
        }
    }
    protected int CountContainsObjects
    {
        get { return countContainsObjects; }
        set
        {
            // The zero crossing is handled before onEnter or onExit. A change from 0 to 2 raises
            // OnChange(1), then onFirstEnter, then a single onEnter rather than one per object.
            if (value > 0 && countContainsObjects == 0)
                IsContainsObjects = true;
            else
                if (value == 0 && countContainsObjects > 0)
                IsContainsObjects = false;
            if (value > countContainsObjects)
                if (onEnter != null)
                    onEnter();
            if (value < countContainsObjects)
                if (onExit != null)
                    onExit();
            countContainsObjects = value;
        }
    }

    protected override void Fixed_Update()
    {
    }
}
