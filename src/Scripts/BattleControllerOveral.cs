/*
 * Judges a standard level from the candy count, the enemy objects and two battle processes whose
 * completion flags arrive through progress events. Victory needs candy remaining, both processes
 * finished and no gnome or boss objects left. Failure needs zero candy after jelly spawning has
 * ended. Once either outcome is called, the stored result stops any further checks.
 */
using UnityEngine;
using Torvalio.RegistrGameObjects;

public class BattleControllerOveral : BattleControllerBase
{
    public enum TypeCompleteLEvel
    {
        none,
        victory,
        failed
    }

    /// <summary>
    /// Stays none until CallVictory or CallFailed runs; any other value makes ChekCompleteLevel
    /// return early, so an outcome is reported only once.
    /// </summary>
    private TypeCompleteLEvel typeCompleteLevel;
    protected bool isCompleteEnemyAttacks;
    protected bool isCompleteJellySpawns;

    private bool onLocationNotCandy
    {
        get { return countCandyOnLOcation == 0; }
    }

    protected int countCandyOnLOcation
    {
        get
        {
           return ObjectsOfScene.GetCountCandyOnLocation();
        }
    }

    protected override bool conditionOnLevelVictory
    {
        get
        {
            bool complateCandy = !onLocationNotCandy; 
            
            // Gnome and boss objects are counted from the scene registry, and both counts must be
            // zero.
            bool gnomesWasDestroy = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy, false).Length == 0;
            bool bossetWasDestroy = ObjectsOfScene.GetObjectsByType(TypeGameContent.Boss, false).Length == 0;

            bool victoryCondition = complateCandy && isCompleteEnemyAttacks && isCompleteJellySpawns 
                                                    && gnomesWasDestroy && bossetWasDestroy;
            
            return victoryCondition;
        }
    }

    protected override bool conditionOnLevelFailed
    {
        get
        {
            bool gameOverCondition = onLocationNotCandy && isCompleteJellySpawns;

            return gameOverCondition;
        }
    }

    protected override void Init()
    {
        base.Init();

        // Without BattleProcessed.i both flags stay false, so neither condition here can become
        // true.
        if (BattleProcessed.i != null)
        {
            BattleProcessed.i.processWorkGM.Progress.OnProgressMax += OnRecervedCompleteEnemyAttacks;

            BattleProcessed.i.processSpawnJelly.Progress.OnProgressMax += OnRecervedCompleteJellySpawns;
        }
    }

    private void OnRecervedCompleteEnemyAttacks()
    {
        isCompleteEnemyAttacks = true;
        Debug.Log("Complete Enemy Attacks");
    }

    private void OnRecervedCompleteJellySpawns()
    {
        isCompleteJellySpawns = true;
        Debug.Log("Complete Jelly Spawns");
    }

    protected override void ChekCompleteLevel()
    {
        if( typeCompleteLevel != TypeCompleteLEvel.none)
        {
            return;
        }

        base.ChekCompleteLevel();
    }

    [ContextMenu("CallVictory")]
    public override void CallVictory()
    {
        Debug.Log("you victory");
        PauseManager.IsPaused = true;
        // Marking victory here makes later ChekCompleteLevel calls return early, so a failure can
        // no longer follow.
        typeCompleteLevel = TypeCompleteLEvel.victory;
        base.CallVictory();
    }

    [ContextMenu("CallFailed")]
    public override void CallFailed()
    {
        Debug.Log("you lose");
        PauseManager.IsPaused = true;
        // Likewise locks out a later victory.
        typeCompleteLevel = TypeCompleteLEvel.failed;
        base.CallFailed();
    }
}
