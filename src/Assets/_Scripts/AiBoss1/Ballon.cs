/*
 * Drives a balloon boss through a fixed cycle on top of GnomeRandomMove: after each random move it
 * lowers itself, waits, runs its action, waits again, rises and picks the next move. Each step
 * sets the shared Boss_1_States state and schedules the next step with CallMetodAfterWait, so the
 * order is MoveDown, StartingAction, LoopAction, EndingAction, MoveUp, Fly. A hit during a low
 * phase sends it back up early, and destroying the balls ends the cycle.
 */
using UnityEngine;


public class Ballon : GnomeRandomMove
{
    [Header("Boss Ballon")]
    [SerializeField]
    Boss_1_States boss_1_States;
    [SerializeField]
    HeightByPosition heightController;
    [SerializeField]
    MagnetToGround magnet;
    [Header("After destroy")]
    [SerializeField]
    TypeParticleSystem fxDestroyGnome;
    [SerializeField]
    GameObject objGnome;
    [SerializeField]
    GameObject objBasket;
    [Header("Tutorial")]
    [SerializeField]
    GameObject tutorObj;
    /// <summary>
    /// Static, so it is shared by all balloons; once one balloon sets it, no balloon shows the
    /// tutorial again.
    /// </summary>
    static bool tutorWasCompleted;
    /// <summary>
    /// Static count of Start calls across every balloon, read by TryShowTutor.
    /// </summary>
    static int countBossAtivate = 0;
    [SerializeField]
    float distanceMoveVErtical = 2;
    [SerializeField]
    float timeMoveVertical = 1.0f;
    [SerializeField]
    float timeStartingAction = 1.0f;
    [SerializeField]
    float timeEndingAction = 1.0f;





    BossState StateBoss
    {
        get { return boss_1_States.State; }
        set { boss_1_States.State = value; }
    }
    protected override float MinDistanceNextPosition
    {
        get
        {
            // A new random value on each read, so successive next positions differ; e.g. a base of
            // 3, maxDistanceToGround 1 and a random 0.5 give 4.5.
            float randomDistance = Random.Range(0f, 2f);
            return base.MinDistanceNextPosition + magnet.maxDistanceToGround + randomDistance;
        }
    }
    protected override void Start()
    {
        base.Start();
        countBossAtivate++;
    }
    void TryShowTutor()
    {
        // The tutorial appears at a balloon's landing only once at least two balloons have
        // started, so a lone first balloon never shows it.
        if (countBossAtivate >= 2 && !tutorWasCompleted)
        {
            ShowTutor();
        }
    }
    void ShowTutor()
    {
        tutorObj.SetActive(true);
        tutorWasCompleted = true;
    }
    protected override void OnCompleteMoveNextPos()
    {
        MoveDown();
    }
    void OnCompleteMoveDown()
    {
        StateBoss = BossState.StartingAction;
        StartCoroutine(CallMetodAfterWait(OnCompleteStartingSpawn, timeStartingAction));
        TryShowTutor();
    }
    void OnCompleteStartingSpawn()
    {
        StateBoss = BossState.LoopAction;
        StartAction();
    }
    protected override void OnFailureAction()
    {
        StateBoss = BossState.EndingAction;
        StartCoroutine(CallMetodAfterWait(OnCompleteEndingAction, timeEndingAction));
    }
    protected override void OnSucceesAction()
    {
        StateBoss = BossState.EndingAction;
        StartCoroutine(CallMetodAfterWait(OnCompleteEndingAction, timeEndingAction));
    }
    void OnCompleteEndingAction()
    {
        MoveUp();
    }

    void OnCompleteMoveUp()
    {
        StateBoss = BossState.Fly;
        TryChoiceAction();
    }


    void MoveDown()
    {
        StateBoss = BossState.MoveDown;
        // replaceY is lowered at once and raised by the same amount in MoveUp, so the height comes
        // back to where it was from whichever low phase the cycle leaves.
        heightController.replaceY -= distanceMoveVErtical;
        StartCoroutine(CallMetodAfterWait(OnCompleteMoveDown, timeMoveVertical));
    }
    void MoveUp()
    {
        StateBoss = BossState.MoveUp;
        heightController.replaceY += distanceMoveVErtical;
        StartCoroutine(CallMetodAfterWait(OnCompleteMoveUp, timeMoveVertical));
    }


    public void OnDestroyBalls()
    {
        StateBoss = BossState.Death;
        Destroy(objGnome);
        // Detaching first keeps the basket alive when the balloon and its children are destroyed a
        // second later, and clearing its constraints lets physics move it freely.
        objBasket.transform.parent = null;
        Rigidbody rigidbody = objBasket.GetComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.None;
        Destroy(gameObject, 1f);
    }
    public void OnGetHit()
    {
        // Only hits while the balloon is low count; in Fly, MoveUp or Death the hit is ignored.
        if (StateBoss == BossState.MoveDown ||
            StateBoss == BossState.LoopAction ||
            StateBoss == BossState.StartingAction ||
            StateBoss == BossState.EndingAction)
        {
            //Выключить все 
            StateBoss = BossState.EndingAction;
            // Drops pending CallMetodAfterWait steps so a stale callback, such as
            // OnCompleteMoveDown, cannot fire after the boss starts rising.
            StopAllCoroutines();
            TryCancelCurrentTask();
            MoveUp();
        }
    }
}
