/*
 * Base for a tutorial step controller spawned by an activator. Start records the time, and the
 * default success check becomes true only after timeWaitActiveInteractibe seconds and before
 * completion. Subclasses add their own condition and call OnCompleteTutorial. ReturnControll
 * reports the result through callBack. On success it also fires the Inspector event and destroys
 * the controller's GameObject, while a failure leaves the object alive.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class TutorialController : MonoBehaviour
{
    [SerializeField] float timeWaitActiveInteractibe = default;
    float timeWasStarted;
    [SerializeField] UnityEvent OnCompleteTutorials = default;
    bool isCompleted;
    public System.Action<bool> callBack;

    virtual protected bool isSuccessComplete
    {
        get
        {
            // Example: started at 10 s with a wait of 2, this is true from just after 12 s.
            return Time.time > timeWasStarted + timeWaitActiveInteractibe && !isCompleted;
        }
        set
        {

        }
    }

    virtual protected bool isFailedComplete
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    virtual protected void OnDestroy()
    {
    }

    virtual protected void Start()
    {
        timeWasStarted = Time.time;
    }

    virtual protected void RestartTutorial()
    {
        ReturnControll(false);
    }

    void OnCloseTutorialMessage()
    {
        Debug.Log("OnCloseTutorialMessage");
    }

    virtual protected void Update()
    {
    }

    virtual protected void OnCompleteTutorial( bool success )
    {
        isCompleted = true;
        enabled = false;
        ReturnControll(success);
    }

    virtual protected void ReturnControll( bool success )
    {
        if (callBack != null)
        {
            callBack(success);
        }
        if(success)
        {
            OnCompleteTutorials.Invoke();
            Destroy(gameObject);
        }
    }

}
