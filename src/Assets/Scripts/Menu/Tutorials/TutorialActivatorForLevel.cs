/*
 * Starts the inherited tutorial once the level has been played long enough. A TimeInitiatorAction
 * is ticked every frame, and on each of its actions Init runs the first time
 * PauseManager.TimePlayLevel exceeds timeWaitActivation. With the default of 5, Init fires on the
 * first action after 5 seconds of play, and instanceComplete keeps it from firing again.
 */
using UnityEngine;

public class TutorialActivatorForLevel : TutorialActivatorBase
{
    [SerializeField] private TimeInitiatorAction timeInitiatorAction;
    [SerializeField] bool offWeapon = default;
    [SerializeField] bool offPause = default;
    [SerializeField] private float timeWaitActivation = 5;
    bool instanceComplete;
    protected virtual bool readyToInstance
    {   
        get
        {
            return PauseManager.TimePlayLevel > timeWaitActivation && !instanceComplete;
        }
    }

    protected virtual void OnEnable()
    {
        timeInitiatorAction.OnAction += OnUpdate;
        if (offWeapon)
        {
            WeaponsManager.i.enabled = false;
        }
        if(offPause)
        {
            PauseManager.IsPaused = false;
        }
    }

    protected virtual void OnDisable()
    {
        timeInitiatorAction.OnAction -= OnUpdate;
        if (offWeapon)
        {
            WeaponsManager.i.enabled = true;
        }
    }

    protected virtual void Start()
    {
        if(!needShow)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        timeInitiatorAction.Update();
    }

    protected virtual void OnUpdate()
    {
        if (readyToInstance)
        {
            instanceComplete = true;
            Init();
        }
    }
}
