/*
 * Runs a tutorial where jellies must be fed to one factory. Start hides all factories, shows the
 * one with negative x (the last such one found), makes it blue and drops a blue jelly. Jelly state
 * changes pause the game while the jelly moves or is grabbed, and releasing it while still flying
 * fails the tutorial. The factory's first delivery spawns a red jelly and turns the factory red.
 * The second delivery leads to success, which restores all factories, advances their colors and
 * returns control.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_6_FactoryChangeColor : TutorialController
{
    private bool jellyCompleteDrag;

    private int countSuccess;

    private bool dragJelly;

    private bool isWaitJellyFly = true;
    private JellyBase jellyInstance;

    [SerializeField]
    private Transform pointJelly;

    private JellyState previousStateJelly;
    private FactoryItems rightFactory;
    private FactoryItems[] factorys;

    /// <summary>
    /// Success also needs jellyCompleteDrag, which only OnSuccessTutorial sets.
    /// </summary>
    protected override bool isSuccessComplete
    {
        get
        {
            return base.isSuccessComplete && jellyCompleteDrag;
        }

        set
        {
            base.isSuccessComplete = value;
        }
    }

    public int CountSuccess
    {
        get
        {
            return countSuccess;
        }

        set
        {
            // Checked before storing, so assigning 2 triggers completion; resetting to 0 in
            // OnFailTutorial does nothing else.
            if (value == 2)
            {
                OnCompletePuteJelly();
            }
            countSuccess = value;
        }
    }
    public bool DragJelly
    {
        get
        {
            return dragJelly;
        }

        set
        {
            // Acts only on a change, so repeated non-drag states do not call OnEndDragJelly again.
            if (dragJelly != value)
            {
                if (value)
                {
                    OnStartDragJelly();
                }
                else
                {
                    OnEndDragJelly();
                }
                dragJelly = value;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        factorys = GameObject.FindObjectsOfType<FactoryItems>();

        foreach (FactoryItems item in factorys)
        {
            item.gameObject.SetActive(false);
            if (item.transform.position.x < 0)
            {
                rightFactory = item;
            }

        }
        rightFactory.gameObject.SetActive(true);
        rightFactory.Color = JellyColor.blue;
        BeginTutor();
    }

    private void BeginTutor()
    {
        rightFactory.OnChange += OnChangeStateFactory;
        MakeJelly(JellyColor.blue);
    }

    private void MakeJelly(JellyColor colorJelly)
    {
        // Spawns the jelly 10 units above the point in Fly state. The field is overwritten each
        // time, so later unsubscribes and state checks refer to the newest jelly.
        Vector3 pos = new Vector3(pointJelly.position.x, (pointJelly.position.y + 10), pointJelly.position.z);
        GameObject instance = JellyBuilder.MakeByType(colorJelly, pos, Quaternion.identity, JellyState.Fly);
        this.jellyInstance = instance.GetComponent<JellyBase>();

        jellyInstance.OnChange += OnChangeJellyState;
    }

    private void OnChangeStateFactory(int state)
    {
        FactoryItems.FactoryState factory_state = (FactoryItems.FactoryState)state;
        if (factory_state == FactoryItems.FactoryState.moveItem)
        {
            // Checked before the increment: the first delivery (count 0) spawns the red jelly and
            // recolors the factory, and the second makes the count 2.
            if (CountSuccess == 0)
            {
                MakeJelly(JellyColor.red);
                rightFactory.Color = JellyColor.red;
            }

            CountSuccess++;
        }
    }

    private void OnChangeJellyState(int newState)
    {
        JellyState state = (JellyState)newState;
        DragJelly = (state == JellyState.Dragable);
        // previousStateJelly still holds the prior state here. A Fly that follows Dragable is left
        // to OnEndDragJelly through the DragJelly change above, not treated as a new move.
        if (state == JellyState.MoveDown ||
            state == JellyState.MoveLeft ||
            state == JellyState.MoveRight ||
            (state == JellyState.Fly && previousStateJelly != JellyState.Dragable))
        {
            OnJellyStartMove();
        }

        previousStateJelly = state;
    }
    private void OnCompletePuteJelly()
    {
        StartCoroutine(ProgrammWaitMakeCandy());

    }

    IEnumerator ProgrammWaitMakeCandy()
    {
        // Polls once per frame until the factory reports moveItem before declaring success.
        while (rightFactory.GetState() != FactoryItems.FactoryState.moveItem)
        {
            yield return new WaitForEndOfFrame();
        }

        OnSuccessTutorial();
    }

    private void OnSuccessTutorial()
    {
        Debug.Log("OnSuccessTutorial");
        foreach (FactoryItems item in factorys)
        {
            item.gameObject.SetActive(true);
        }
        // Color registrations are reset before each factory picks its next queued color.
        JellyColorSpawnList.ResetRegistredColors();
        foreach (FactoryItems item in factorys)
        {
            item.ChangeColorToNextFromQueue();
        }

        jellyInstance.OnChange -= OnChangeJellyState;
        rightFactory.OnChange -= OnChangeStateFactory;
        jellyCompleteDrag = true;

        base.ReturnControll(true);


    }

    private void OnFailTutorial()
    {
        Debug.Log("OnFailTutorial");
        this.CountSuccess = 0;

        if (jellyInstance != null)
        {
            jellyInstance.OnChange -= OnChangeJellyState;
            GameObject.Destroy(jellyInstance.gameObject);
        }

        rightFactory.OnChange -= OnChangeStateFactory;
        foreach (FactoryItems item in factorys)
        {
            item.gameObject.SetActive(true);
        }
        base.ReturnControll(false);
    }

    private void OnStartDragJelly()
    {
        Debug.Log("OnStartDragJelly");
        PauseManager.IsPaused = true;
    }

    private void OnEndDragJelly()
    {
        Debug.Log("OnEndDragJelly");
        // Releasing the jelly while it is still in Fly state fails the tutorial; the game is
        // unpaused either way.
        if (jellyInstance.State == JellyState.Fly)
        {
            OnFailTutorial();
        }
        PauseManager.IsPaused = false;
    }



    private void OnJellyStartMove()
    {
        Debug.Log("OnCompleteJellyFly");

        PauseManager.IsPaused = true;
    }
}
