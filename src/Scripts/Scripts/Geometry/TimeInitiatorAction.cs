/*
 * Calls subscribers at a fixed rate as long as its owner calls Update each frame, with elapsed
 * time taken from PauseManager for the chosen TypeTime.
 */
using System;
using UnityEngine;


[Serializable]
public class TimeInitiatorAction
{

    [SerializeField]
    bool isCallActionOnStart = false;

    [SerializeField]
    TypeTime typeTime;

    float timeProcessPassed = 0;
    [SerializeField]
    float countActionsPerSecond = 1;
    event Action _OnAction;
    public event Action OnAction
    {
        add
        {

            // When isCallActionOnStart is set, each new handler runs once right away and the timer
            // restarts.
            if(isCallActionOnStart == true)
            {
                timeProcessPassed = 0;
                value();
            }          

            _OnAction += value;

          
        }

        remove
        {
            _OnAction -= value;
        }
    }

    public void Update()
    {
        timeProcessPassed += PauseManager.DeltaTime(typeTime);
        // With countActionsPerSecond 4 the threshold is 0.25 s; resetting to 0 drops any time past
        // it.
        if (timeProcessPassed >= (1 / countActionsPerSecond) && _OnAction != null)
        {
            _OnAction();


            timeProcessPassed = 0;
        }
    }

}
