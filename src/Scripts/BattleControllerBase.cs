/*
 * Once level entry completes, checks each frame the subclass's victory condition, then its failure
 * condition, and ends the battle on the first one that holds. Ending pauses the game. On victory
 * it runs the current victory action, which by default switches to the victory window. On failure
 * it switches to the failed window. Init runs from LevelLoader's entry event, and isComplete stops
 * all further checks.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер боя: по правилам наследника определяет победу или поражение и показывает окно результата
/// </summary>
public abstract class BattleControllerBase : MonoBehaviour
{
    /// <summary>
    /// The last controller to run Awake. The active battle is reached through this field.
    /// </summary>
    public static BattleControllerBase i;

    public static event Action OnVictory;

    /// <summary>
    /// Исходное действие после победы - показ окна победы
    /// </summary>
    public Action originActionAfterVictory { get; private set; }

    private Action actionAfterVictory;
    private bool isInit;
    private bool isComplete;

    protected abstract bool conditionOnLevelVictory { get; }

    protected abstract bool conditionOnLevelFailed { get; }

    private void Awake()
    {
        i = this;
        originActionAfterVictory = ShowWindowVictory;
        // Both start as the victory window, so one can be swapped while the original stays
        // reachable.
        actionAfterVictory = originActionAfterVictory;
    }

    protected virtual void Start()
    {
        // Until this event fires, isInit stays false and Update checks nothing.
        LevelLoader.OnCompleteEnterToLevel += OnCompleteEnterToLevel;  // подписка после BattleProcessed - его процессы уже созданы
    }

    private void OnDestroy()
    {
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteEnterToLevel;
    }

    private void OnCompleteEnterToLevel()
    {
        Init();
    }

    protected virtual void Init()
    {
        isInit = true;
    }

    private void Update()
    {
        if (isInit && !isComplete)
        {
            ChekCompleteLevel();
        }
    }

    protected virtual void ChekCompleteLevel()
    {
        // Victory is tested first, so when both conditions hold in the same frame, the battle is
        // won.
        if (conditionOnLevelVictory)
        {
            CallVictory();
        }
        else if (conditionOnLevelFailed)
        {
            CallFailed();
        }
    }

    public virtual void CallVictory()
    {
        // Set first, so Update stops checking from the next frame on.
        isComplete = true;
        PauseManager.IsPaused = true;
        if (OnVictory != null)
        {
            OnVictory();
        }
        // Runs after the OnVictory subscribers, using whichever action is current at this moment.
        actionAfterVictory();
    }

    public virtual void CallFailed()
    {
        isComplete = true;
        PauseManager.IsPaused = true;
        // Failure has no replaceable action and always switches straight to the failed window.
        BattleFunctionalGroups.ChangeActiveFunctional(TypeBattleFunctional.BattleUIWindowFailed);
    }

    /// <summary>
    /// Заменяет действие после победы (например показом диалога), исходное остается в originActionAfterVictory
    /// </summary>
    public void OverrideActionAfterVictory(Action action)
    {
        actionAfterVictory = action;
    }

    private void ShowWindowVictory()
    {
        BattleFunctionalGroups.ChangeActiveFunctional(TypeBattleFunctional.BattleUIWindowVictory);
    }
}
