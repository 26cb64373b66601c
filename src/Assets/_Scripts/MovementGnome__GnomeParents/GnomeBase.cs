/*
 * Base life cycle of a gnome. If it starts outside the location it walks in through the nearest
 * door, then checks every half second whether its work is done, runs actions that report back
 * through a deferred callback, and when done walks to the nearest exit, then to the nearest
 * darkness point, and destroys itself. Moves go through TransformBehaviour and timed steps through
 * coroutines on this component, so StopAllCoroutines and TransformBehaviour.Cancel are how pending
 * steps are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public abstract class GnomeBase : MonoBehaviour
{
    [Header("Transform")]
    [SerializeField]
    protected TransformTask TransformBehaviour;
    [SerializeField]
    protected float timeDeath;

    System.Action OnEnterLocation, OnExitLocation;
    System.Action OnCompleteAction;
    protected abstract GameAction.ActionBase actionTask { get; }
    protected abstract void ResetCurrentProgress();
    protected abstract void ToMoveState();


    protected abstract void CheckRelevantCurrentTask();
    protected abstract bool IsCompleteMyWork();

    //Delegat which can inform about complete action success or not success
    protected System.Action<bool> callBackFromAction
    {
        get
        {
            // A new delegate on each read; the result is handled at the end of the frame, so
            // stopping coroutines before then drops it.
            return (bool success) =>
            {
                if (success)
                    StartCoroutine(CallMetodInNextFrame(OnSucceesAction));
                else
                    StartCoroutine(CallMetodInNextFrame(OnFailureAction));
            };
        }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {

    }
    protected virtual void OnDisable()
    {
        // Here, disabling the component, including StartAction setting enabled to false, stops
        // every pending step and the current move.
        StopAllCoroutines();
        TransformBehaviour.Cancel();

    }
    protected virtual void Start()
    {
        if (!LocationPath.i.ContainsLocation(transform.position))
        {
            // On arrival, OnCompleteMoveToInputLocation starts choosing actions.
            TransformBehaviour.Setup(LocationPath.i.GetNearesPointDoor(transform.position), OnCompleteMoveToInputLocation);

        }
        else
        {
            TryChoiceAction();
        }
    }

    protected virtual void OnDestroy()
    {
    }
    //Дает команду на логические разрушительные действия - но тело - может быть активно какоето время по разному 
    public virtual void OnDeath()
    {
        // Moves and timers are stopped first so no pending step runs after progress is reset; the
        // body stays for timeDeath seconds.
        TryCancelCurrentTask();
        ResetCurrentProgress();
        DestroyMeAfterDeath();
    }

    protected virtual void DestroyMeAfterDeath()
    {
        Destroy(gameObject, timeDeath);
    }

    public virtual void TryCancelCurrentTask()
    {

        TransformBehaviour.Cancel();
        //Например при ожидании окончания кругоного действия или его отмены - так делать некорректно
        StopAllCoroutines();

    }



    protected virtual void OnCompleteMoveToInputLocation()
    {
        TryChoiceAction();
        OnEnterLocation?.Invoke();
    }
    void GoToDark()
    {
        // Also ends the periodic CheckSituation loop, which would otherwise keep calling
        // TryGoToOutputLocation during the walk into darkness.
        StopAllCoroutines();
        TransformBehaviour.Setup(FindNearestDarknesPoint(), OnCompleteMoveToDark);
        OnExitLocation?.Invoke();
    }


    protected virtual void OnCompleteMoveToOutputLocation()
    {
        // GoToDark runs at the end of the frame.
        StartCoroutine(CallMetodInNextFrame(GoToDark));
    }
    private void OnCompleteMoveToDark()
    {
        Destroy(gameObject);
    }

    protected virtual void OnCompleteMoveToTarget()
    {
        StartAction();
    }

    //Произошло ожидаемое событие - ожидаемое - действие.
    protected virtual void OnSucceesAction()
    {
        TryChoiceAction();
        OnCompleteAction?.Invoke();
    }
    //Произошло отменяемое событие - отменяемое - происходит это как правило
    //Когда чтото отменяется звуком - или каким либо влиянием внешним
    protected virtual void OnFailureAction()
    {
        TryChoiceAction();
    }

    protected virtual void StartAction()
    {
        // Triggers OnDisable, halting the periodic check and any move while the action runs;
        // ChoiceAction enables the component again.
        enabled = false;
    }






    protected virtual void TryGoToOutputLocation()
    {
        // While a move is running, the gnome re-routes only if the nearest exit has changed, so
        // repeated checks during the walk out keep the current route; with no move running, it
        // starts one.
        if (TransformBehaviour.enabled)
        {
            if (FindNearestOutputPoint() != outputPosition)
            {
                GoToOutputLocation();
            }
        }
        else
        {
            GoToOutputLocation();
        }
    }
    virtual protected void GoToOutputLocation()
    {
        // Remembered so that TryGoToOutputLocation can compare against it later.
        outputPosition = FindNearestOutputPoint();
        TransformBehaviour.Setup(outputPosition, OnCompleteMoveToOutputLocation);
        ToMoveState();
    }


    protected void OnCompleteMyWork()
    {
        TryGoToOutputLocation();
    }





    Vector3 outputPosition;
    virtual protected bool readyChoiceAction
    {
        get
        {
            return true;
        }
    }
    protected  void TryChoiceAction()
    {
        if (readyChoiceAction)
            ChoiceAction();
        else
            Debug.Log("Дальнейшее действие не выбрано, так как персонаж еще не готов - " + name);
    }
    protected virtual void ChoiceAction()
    {
        // Re-enables a component that StartAction disabled.
        if (!enabled)
        {
            enabled = true;
        }

        // Drops older timers, including a previous check loop, so that only one loop runs.
        StopAllCoroutines();
        if (IsCompleteMyWork())
        {
            OnCompleteMyWork();
        }
        // Then checks IsCompleteMyWork every 0.5 s of game time until the coroutines stop.
        if (gameObject.activeSelf && gameObject != null)
            StartCoroutine(ProgrammReCallMedot(CheckSituation, .5f));
    }

    protected  virtual void CheckSituation()
    {
        if (IsCompleteMyWork())
        {
            OnCompleteMyWork();
        }
    }

    Vector3 FindNearestDarknesPoint()
    {
        return LocationPath.i.GetNearesPointDarkness(transform.position).position;
    }
    Vector3 FindNearestOutputPoint()
    {
        return LocationPath.i.GetNearesPointDoor(transform.position).position;
    }



    protected IEnumerator ProgrammReCallMedot(System.Action metod, float time)
    {
        // Runs metod every time seconds of game time, forever, until the coroutines are stopped or
        // the component is disabled.
        while (true)
        {
            yield return StartCoroutine(CallMetodAfterWait(metod, time));
        }
    }


    protected IEnumerator CallMetodInNextFrame(System.Action metod)
    {
        // Resumes at the end of the current frame, after rendering.
        yield return new WaitForEndOfFrame();
        metod.Invoke();
    }
    protected IEnumerator CallMetodAfterWait(System.Action metod, float time)
    {
        yield return new MyYield(time, TypeTime.GameTime);
        metod.Invoke();

    }
}
