/*
 * Completes when the player taps and keeps the game paused while the controller exists. Start
 * pauses and the check runs each frame. OnDestroy, which follows a successful completion, unpauses
 * and spawns prefabNextTutor if one is set.
 */
using UnityEngine;

public class TutorialTochs : TutorialController
{
    [SerializeField] int neededCountTochForExit = 2;
    [SerializeField] private GameObject prefabNextTutor = default;
    bool isPause
    {
        set
        {
            if (pauseControl)
            {
                PauseManager.IsPaused = value;
            }
        }
    }
    bool pauseControl = true;

    protected override bool isSuccessComplete
    {
        get
        {
            // && binds tighter than ||. With neededCountTochForExit at 2, two touches whose first
            // has just begun count as a tap. With 1, a left mouse click also counts.
            bool isTap = Input.touches.Length >= neededCountTochForExit && Input.touches[0].phase == TouchPhase.Began
            || (Input.GetMouseButtonDown(0) && neededCountTochForExit == 1);
            return base.isSuccessComplete && isTap;
        }

        set
        {
            base.isSuccessComplete = value;
        }
    }

    protected override void Start()
    {
        base.Start();
        isPause = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        isPause = false;
        if (prefabNextTutor != null)
        {
            Instantiate(prefabNextTutor);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (isSuccessComplete)
        {
            OnCompleteTutorial(true);
        }
    }
}
