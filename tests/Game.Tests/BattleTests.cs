using System;
using System.Linq;
using Impacts;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>A battle entered from the main menu through the loading screen, as the game does it.</summary>
    static void EnterBattle(bool tutorialDone = false)
    {
        Host.Build();
        Host.BattleScenes();
        Engine.LoadScene("MainMenu");
        if (tutorialDone)
        {
            GameDataManager.SetFactCompleteBasicTutorial();
        }
        bool entered = false;
        Action onEnter = () => entered = true;
        LevelLoader.OnCompleteEnterToLevel += onEnter;
        LevelLoader.indexSelectedLocation = 0;
        LevelLoader.LoadSelectedBattle();
        try
        {
            Assert.True(Engine.Run(() => entered, 5f, 0.05f));
        }
        finally
        {
            LevelLoader.OnCompleteEnterToLevel -= onEnter;
        }
    }

    [Fact]
    public void D1_BattleAssemblesItsControllerProcessesAndLocationAndPauseReachesThem()
    {
        EnterBattle();
        var battle = GameObject.Find("Battle");
        Assert.NotNull(battle.GetComponent<BattleControllerMinCandy>());
        Assert.NotNull(battle.GetComponent<JellyColorSpawnList>());
        Assert.NotNull(battle.GetComponent<BattleFunctionalGroups>());
        Assert.NotNull(battle.GetComponent<SaveDetailsOnLocation>());
        Assert.NotNull(AiGameDesign.singleTone);
        SpawnerOfCurves spawner = UnityEngine.Object.FindObjectOfType<SpawnerOfCurves>();
        Assert.NotNull(spawner);
        Assert.Equal(3, ObjectsOfScene.GetCountCandyOnLocation());

        Engine.Run(1f, 0.05f);
        float progress = BattleProcessed.i.GetProgressProgressLevel();
        Assert.InRange(progress, 0.2f, 0.5f);
        BattleProcessed.i.isPause = true;
        Engine.Run(1f, 0.05f);
        Assert.Equal(progress, BattleProcessed.i.GetProgressProgressLevel());
        Assert.True(AiGameDesign.singleTone.IsPaused);
        BattleProcessed.i.isPause = false;
        Engine.Run(0.5f, 0.05f);
        Assert.True(BattleProcessed.i.GetProgressProgressLevel() > progress);
        Assert.Empty(Engine.Exceptions);
    }
}
