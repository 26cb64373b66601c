/*
 * Teaches feeding two factories at once. The first two found factories are set blue and red, and a
 * blue and a red jelly fall from 10 units above two points. Landed jellies are counted, and when
 * both are down the game pauses and a return to Fly becomes a failure. Each factory entering
 * StartingProcess increments CountSuccess; at 2 a coroutine waits until the factories are Empty,
 * then succeeds. Failure resets the count, destroys any remaining jellies and unsubscribes from
 * the factories.
 */
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Tutorial_3_JellyToFactory : TutorialController
{

    bool jellyCompleteDrag = false;
    public int countJellyOnGround = 0;
    JellyBase jellyInstance1, jellyInstance2;
    [SerializeField]
    private Transform pointFirstJelly;
    [SerializeField]
    private Transform pointSecondJelly;
    [SerializeField]
    private Transform pointFirstFactory;
    [SerializeField]
    private Transform pointSecondFactory;
    private JellyState previousStateJelly;
    FactoryItems[] factorys;

    int countSuccess;

    protected override bool isSuccessComplete
    {
        get { return base.isSuccessComplete && jellyCompleteDrag; }
        set
        {
            base.isSuccessComplete = value;
        }
    }

    /// <summary>
    /// Each setter checks the new value before storing it, and assigning 2 triggers the follow-up.
    /// So CountSuccess++ from 1 starts the candy wait, and assigning 2 again would start it again.
    /// </summary>
    public int CountSuccess { get { return countSuccess; } set { if (value == 2) OnCompletePuteJelly(); countSuccess = value; } }
    /// <summary>
    /// Recomputed in OnCompleteJellyFly, not incremented: blue Idle while red is still in Fly gives
    /// 1, then red landing gives 2 and ends the wait.
    /// </summary>
    public int CountJellyOnGround { get { return countJellyOnGround; } set { if (value == 2) OnCompleteAllJellyFly(); countJellyOnGround = value; } }

    protected override void Start()
    {
        base.Start();

        factorys = FindObjectsOfType<FactoryItems>();
        // Factory 0 gets blue like jellyInstance1 and factory 1 gets red like jellyInstance2; at
        // least two factories are required.
        factorys[0].Color = JellyColor.blue;
        factorys[1].Color = JellyColor.red;
        pointFirstFactory.position = factorys[0].transform.position;
        pointSecondFactory.position = factorys[1].transform.position;
        BeginTutor();
    }


    private void BeginTutor()
    {
        factorys[1].OnChange += OnChangeStateFactory;
        factorys[0].OnChange += OnChangeStateFactory;

        Vector3 at = new Vector3(pointFirstJelly.position.x, pointFirstJelly.position.y + 10, pointFirstJelly.position.z);
        var go = JellyBuilder.MakeByType(JellyColor.blue, at, Quaternion.identity, JellyState.Fly);

        jellyInstance1 = go.GetComponent<JellyBase>();
        jellyInstance1.OnChange += OnChangeJellyState;

        Vector3 at2 = new Vector3(pointSecondJelly.position.x, pointSecondJelly.position.y + 10, pointSecondJelly.position.z);
        var go2 = JellyBuilder.MakeByType(JellyColor.red, at2, Quaternion.identity, JellyState.Fly);

        jellyInstance2 = go2.GetComponent<JellyBase>();
        jellyInstance2.OnChange += OnChangeJellyState;
    }

    /// <summary>
    /// True until both jellies have landed. After that, landing events no longer recount and a Fly
    /// event means failure.
    /// </summary>
    bool isWaitJellyFly = true;

    private void OnChangeStateFactory(int state)
    {
        FactoryItems.FactoryState s = (FactoryItems.FactoryState)state;

        if (s == FactoryItems.FactoryState.StartingProcess)
        {
            CountSuccess++;
        }
    }


    private void OnChangeJellyState(int state)
    {
        var s = (JellyState)state;

        if (s == JellyState.MoveDown || s == JellyState.MoveLeft || s == JellyState.MoveRight || s == JellyState.Idle)
        {
            OnCompleteJellyFly();
        }

        if (s == JellyState.Dragable)
        {
            OnStartDragJelly();
        }

        // A jelly going back to Fly after both have landed is read as a released drag and fails
        // the step.
        if (!isWaitJellyFly && s == JellyState.Fly)
            OnFailTutorial();

        previousStateJelly = s;
    }

    void OnCompletePuteJelly()
    {
        StartCoroutine(ProgrammWaitMakeCandy());
    }

    IEnumerator ProgrammWaitMakeCandy()
    {
        // Polls every frame until every found factory, including any beyond the first two, reports
        // Empty.
        while (factorys.Any(a => a.GetState() != FactoryItems.FactoryState.Empty))
        {
            yield return new WaitForEndOfFrame();
        }

        OnSuccessTutorial();
    }

    void OnSuccessTutorial()
    {
        UnityEngine.Debug.Log("OnSuccessTutorial");

        JellyColorSpawnList.ResetRegistredColors();
        jellyInstance1.OnChange -= OnChangeJellyState;
        jellyInstance2.OnChange -= OnChangeJellyState;
        factorys[1].OnChange -= OnChangeStateFactory;
        factorys[0].OnChange -= OnChangeStateFactory;

        jellyCompleteDrag = true;
        ReturnControll(true);
    }

    void OnFailTutorial()
    {
        UnityEngine.Debug.Log("OnFailTutorial");

        // Assigning 0 goes through the setter, which only acts on 2, so this just clears the
        // count.
        CountSuccess = 0;

        if (jellyInstance1 != null)
        {
            jellyInstance1.OnChange -= OnChangeJellyState;
            Destroy(jellyInstance1.gameObject);
        }
        if (jellyInstance2 != null)
        {
            jellyInstance2.OnChange -= OnChangeJellyState;
            Destroy(jellyInstance2.gameObject);
        }

        factorys[1].OnChange -= OnChangeStateFactory;
        factorys[0].OnChange -= OnChangeStateFactory;
        ReturnControll(false);
    }

    

    void OnStartDragJelly()
    {
        UnityEngine.Debug.Log("OnStartDragJelly");

        JellyBase jb;

        // Picks the jelly that is not being dragged: if the first is Dragable the second is
        // frozen, otherwise the first is, which also covers the second being dragged.
        if (jellyInstance1 != null && jellyInstance1.State == JellyState.Dragable)
        {
            jb = jellyInstance2;
        }
        else
        {
            jb = jellyInstance1;
        }

        if (jb != null)
        {
            var movetask = jb.GetComponentInChildren<MoveTaskBase>();
            // Zero speed keeps the other jelly still while the game is unpaused for dragging.
            movetask.Speed = 0;
        }
        PauseManager.IsPaused = false;
    }

    void OnCompleteJellyFly()
    {
        UnityEngine.Debug.Log("OnCompleteJellyFly");
        if (isWaitJellyFly)
        {
            // Counts the jellies whose state is neither Fly nor hitOnGround, e.g. one still
            // falling gives 1.
            CountJellyOnGround = new[] { jellyInstance1, jellyInstance2 }.Count(a => a.State != JellyState.Fly && a.State != JellyState.hitOnGround);
        }
    }

    void OnCompleteAllJellyFly()
    {
        isWaitJellyFly = false;
        PauseManager.IsPaused = true;
    }
}
