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

    [Fact]
    public void D2_VictoryWhenWavesJellyAndGnomesAreDoneWithCandiesLeft_ShowsStarsAndKeepsDetails()
    {
        EnterBattle(tutorialDone: true);
        Assert.IsType<BattleControllerOveral>(BattleControllerBase.i);
        int victories = 0;
        Action onVictory = () => victories++;
        BattleControllerBase.OnVictory += onVictory;
        try
        {
            Engine.Run(5.5f, 0.05f);
            Assert.Equal(0, victories);
            ObjectInfo[] gnomes = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy);
            Assert.NotEmpty(gnomes);
            foreach (ObjectInfo gnome in gnomes)
            {
                UnityEngine.Object.Destroy(gnome.obj);
            }
            Engine.Run(0.5f, 0.05f);
        }
        finally
        {
            BattleControllerBase.OnVictory -= onVictory;
        }
        Assert.Equal(1, victories);
        Assert.True(PauseManager.IsPaused);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIWindowVictory>());
        Assert.Equal(3 + 1, GameDataManager.GetPlayerProgress().countStarsResults.Last());
        Assert.Equal(1, GameDataManager.GetCountDetails());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D2_TutorialBattleFailsWhenJellyEndsBelowTwelveCandies()
    {
        EnterBattle();
        Engine.Run(3.5f, 0.05f);
        Assert.True(PauseManager.IsPaused);
        Assert.IsType<UIWindowFailed>(UnityEngine.Object.FindObjectOfType<UIBattleComplete>());
        Assert.Equal(0 + 1, GameDataManager.GetPlayerProgress().countStarsResults.Last());
        Assert.Equal(0, GameDataManager.GetCountDetails());
        Assert.Empty(Engine.Exceptions);
    }
}
