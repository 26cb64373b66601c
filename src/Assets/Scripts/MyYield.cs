/*
 * A coroutine wait that accumulates its own elapsed time, so it can be held with isPause and
 * restarted with ResetTimer. Time is added at most once per frame, from the clock chosen by
 * typeTime.
 */
using UnityEngine;

/// <summary>
/// Ожидание указанного времени в выбранном времени (как PauseManager.WaitForSeconds), которое можно приостановить и сбросить
/// </summary>
public class MyYield : CustomYieldInstruction
{
    public bool isPause;

    private float seconds;
    private TypeTime typeTime;
    private float timeProcess;
    private int lastFrame;

    public MyYield(float seconds, TypeTime typeTime)
    {
        this.seconds = seconds;
        this.typeTime = typeTime;
        // Starting at the creation frame means that frame adds no time.
        lastFrame = Time.frameCount;
    }

    public override bool keepWaiting
    {
        get
        {
            // keepWaiting may be polled several times in one frame, and this check stops time
            // being counted twice.
            if (lastFrame != Time.frameCount)
            {
                lastFrame = Time.frameCount;
                if (isPause == false)
                {
                    timeProcess += DeltaTime();
                }
            }
            return timeProcess < seconds;
        }
    }

    public void ResetTimer()
    {
        timeProcess = 0f;
    }

    private float DeltaTime()
    {
        switch (typeTime)
        {
            case TypeTime.GameTime:
                // Game time also stops while PauseManager is paused, independently of isPause.
                return PauseManager.IsPaused ? 0f : Time.deltaTime;
            case TypeTime.RealTime:
                return Time.unscaledDeltaTime;
            default:
                return Time.deltaTime;
        }
    }
}
