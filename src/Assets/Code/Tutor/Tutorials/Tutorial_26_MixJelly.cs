/*
 * Teaches mixing two jellies. Factories are hidden, the first found factory is set green, and a
 * blue and a yellow jelly fall from 10 units above two points. Once both have landed the game is
 * paused and two electricity weapons are disabled. The first Dragable event unpauses the game,
 * freezes both jellies' move tasks and starts a poll that counts the mix as done when either jelly
 * object is gone; going back to Fly after dragging fails instead. Success and fail share their
 * cleanup, and mixComplete lets only the first of them run.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Tutorial_26_MixJelly : TutorialController
{

    private bool jellyCompleteDrag = false;
    private JellyBase jellyInstance_1, jellyInstance_2;
    [SerializeField]
    private Transform pointFirstJelly;
    [SerializeField]
    private Transform pointSecondJelly;
    private JellyState previousStateJelly;
    [SerializeField]
    private JellyNormal prefabJelly;

    private FactoryItems[] factorys;

    /// <summary>
    /// Set after the first success or fail; both handlers return early once it is true, so the
    /// polls and late events cannot report twice.
    /// </summary>
    private bool mixComplete;

    protected override bool isSuccessComplete
    {
        get { return base.isSuccessComplete && jellyCompleteDrag; }
        set
        {
            base.isSuccessComplete = value;
        }
    }

    protected override void Start()
    {
        base.Start();
        factorys = FindObjectsOfType<FactoryItems>();
        // Only the first found factory is recoloured; the others keep their colour.
        factorys[0].Color = JellyColor.green;
        SetActiveOfFactorys(false);
        BeginTutor();
    }

    private void SetActiveOfFactorys(bool isOn)
    {
        for (int i = 0; i < factorys.Length; i++)
        {
            factorys[i].gameObject.SetActive(isOn);
        }
    }

    private void BeginTutor()
    {
        // Первая яга
        Vector3 at = new Vector3(pointFirstJelly.position.x, pointFirstJelly.position.y + 10, pointFirstJelly.position.z);
        var go = JellyBuilder.MakeByType(JellyColor.blue, at, Quaternion.identity, JellyState.Fly);

        jellyInstance_1 = go.GetComponent<JellyBase>();
        jellyInstance_1.OnChange += OnChangeJelly_1_State;

        // Вторая яга
        at = new Vector3(pointSecondJelly.position.x, pointSecondJelly.position.y + 10, pointSecondJelly.position.z);
        go = JellyBuilder.MakeByType(JellyColor.yellow, at, Quaternion.identity, JellyState.Fly);

        jellyInstance_2 = go.GetComponent<JellyBase>();
        jellyInstance_2.OnChange += OnChangeJelly_2_State;
    }

    /// <summary>
    /// Landing flags for each jelly. While either is false, events only track landing, and drag
    /// handling is skipped.
    /// </summary>
    bool firstJellyOnGround;
    bool secondJellyOnGround;

    /// <summary>
    /// Set on the first Dragable event after both jellies have landed; a later Fly counts as
    /// failure only once this is true.
    /// </summary>
    private bool dragWasStarted;

    private void OnChangeJelly_1_State(int state)
    {
        OnChangeJellyState((JellyState)state, 0);
    }

    private void OnChangeJelly_2_State(int state)
    {
        OnChangeJellyState((JellyState)state, 1);
    }

    /// <summary>
    /// indexJelly is 0 for the blue jelly and 1 for the yellow one, passed by the two wrappers
    /// above.
    /// </summary>
    private void OnChangeJellyState(JellyState s, int indexJelly)
    {
        if (!firstJellyOnGround || !secondJellyOnGround)
        {
            if (s == JellyState.MoveDown || s == JellyState.MoveLeft || s == JellyState.MoveRight || s == JellyState.Idle)
            {
                if (indexJelly == 0) firstJellyOnGround = true;
                if (indexJelly == 1) secondJellyOnGround = true;
            }

            // Runs on the event that completes the pair, e.g. blue lands first and only sets its
            // flag, then yellow's Idle sets the second flag and triggers the pause.
            if (firstJellyOnGround && secondJellyOnGround)
            {
                PauseManager.IsPaused = true;
                WeaponsManager.i.DisableSomeWeapons(new[] { TypeWeaponsOfPlayer.Electrisity_PC, TypeWeaponsOfPlayer.Electrisity_Mobile });
            }
        }
        else
        {
            if (s == JellyState.Dragable)
            {
                dragWasStarted = true;
                PauseManager.IsPaused = false;

                // Zero speed stops both jellies' own movement while the game is unpaused for
                // dragging.
                jellyInstance_1.GetComponentInChildren<MoveTaskBase>().Speed = 0f;
                jellyInstance_2.GetComponentInChildren<MoveTaskBase>().Speed = 0f;

                // A new poll starts on every Dragable event; mixComplete makes every report after
                // the first return early.
                StartCoroutine(ProgrammWaitMix());

            }

            // Fly after a drag has started is read as the player releasing the jelly, which ends
            // the step as a failure.
            if (dragWasStarted && s == JellyState.Fly)
            {
                OnFailTutorial();
            }
        }
    }

    /// <summary>
    /// Checks ten times a second. Unity's == null is true for a destroyed object, so destroying
    /// either jelly ends the step as a success. The loop never exits on its own.
    /// </summary>
    IEnumerator ProgrammWaitMix()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (jellyInstance_1 == null || jellyInstance_2 == null)
            {
                OnSuccessTutorial();
            }

        }
    }

    void OnSuccessTutorial()
    {
        if (mixComplete) return;

        UnityEngine.Debug.Log("OnSuccessTutorial");

        jellyCompleteDrag = true;
        SetActiveOfFactorys(true);
        if (jellyInstance_1 != null)
        {
            jellyInstance_1.OnChange -= OnChangeJelly_1_State;
            Destroy(jellyInstance_1.gameObject);
        }
        if (jellyInstance_2 != null)
        {
            jellyInstance_2.OnChange -= OnChangeJelly_2_State;
            Destroy(jellyInstance_2.gameObject);
        }
        // Both outcomes restore the weapons disabled after landing and clear the pause.
        WeaponsManager.i.EnableSomeWeapons();
        PauseManager.IsPaused = false;
        ReturnControll(true);

        mixComplete = true;
    }

    void OnFailTutorial()
    {
        if (mixComplete) return;

        UnityEngine.Debug.Log("OnFailTutorial");

        SetActiveOfFactorys(true);

        if (jellyInstance_1 != null)
        {
            jellyInstance_1.OnChange -= OnChangeJelly_1_State;
            Destroy(jellyInstance_1.gameObject);
        }
        if (jellyInstance_2 != null)
        {
            jellyInstance_2.OnChange -= OnChangeJelly_2_State;
            Destroy(jellyInstance_2.gameObject);
        }
        WeaponsManager.i.EnableSomeWeapons();
        PauseManager.IsPaused = false;
        ReturnControll(false);

        mixComplete = true;
    }
}
