/*
 * Drives a headless game through Host.Build and Engine stepping to check start-up behaviour: the
 * boot object survives scene loads, pausing freezes game time and game-time waits while raising
 * pause and play events, the loading screen covers a level change and leaves the game unpaused,
 * and player progress round-trips through a save file. Tests subscribe to static events and remove
 * their handlers in finally blocks, so nothing carries into the next test. Test parallelization is
 * off because the tests share static singletons and events. Each test ends by asserting that
 * Engine.Exceptions recorded nothing.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void A1_BootMakesOneDontDestroyThatSurvivesSceneLoads()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        // The instance created at boot is kept so it can be compared by reference after the next
        // scene load.
        DontDestroy boot = DontDestroy.i;

        // Loads through Unity's SceneManager rather than Engine.LoadScene; Unity carries out the
        // load on the next frame, so the following step completes it.
        SceneManager.LoadScene("LevelMapNew");
        Engine.Step(0.1f);

        Assert.Equal("LevelMapNew", SceneManager.GetActiveScene().name);
        Assert.Same(boot, DontDestroy.i);
        // A second DontDestroy or GameInitiation here would mean boot ran again in the new scene
        // instead of reusing the surviving object.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DontDestroy>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameInitiation>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void A2_GameTimeStopsWhilePausedAndGameTimeWaitsHoldTooAsPausedEventsAreRaised()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        int paused = 0, played = 0;
        Action onPause = () => paused++, onPlay = () => played++;
        PauseManager.OnPauseTime += onPause;
        PauseManager.OnPlayTime += onPlay;
        bool myYieldDone = false, waitDone = false;
        // Two waits of 0.5 s of game time, one through the custom MyYield and one through
        // PauseManager.WaitForSeconds, run on GameDataManager.SingleTone so the engine steps them
        // like any coroutine.
        GameDataManager.SingleTone.StartCoroutine(Wait(new MyYield(0.5f, TypeTime.GameTime), () => myYieldDone = true));
        GameDataManager.SingleTone.StartCoroutine(Wait(PauseManager.WaitForSeconds(0.5f, TypeTime.GameTime), () => waitDone = true));
        try
        {
            // 0.3 s of game time pass before the pause, leaving 0.2 s on each wait.
            Engine.Run(0.3f, 0.05f);
            PauseManager.IsPaused = true;
            float stopped = PauseManager.TimeOfGame;
            Engine.Run(1f, 0.05f);
            // The upper margin allows one 0.05 s step of game time to be counted after the pause
            // is set.
            Assert.InRange(PauseManager.TimeOfGame, stopped - 0.01f, stopped + 0.06f);
            Assert.False(myYieldDone || waitDone);

            PauseManager.IsPaused = false;
            // Another 0.4 s unpaused brings game time to about 0.3 + 0.4 = 0.7 s, past both 0.5 s
            // waits, hence the 0.6 to 0.8 range.
            Engine.Run(0.4f, 0.05f);
            Assert.True(myYieldDone && waitDone);
            Assert.InRange(PauseManager.TimeOfGame, 0.6f, 0.8f);
            // One pause and one resume should raise exactly one event of each kind.
            Assert.Equal((1, 1), (paused, played));

            PauseManager.IsPaused = true;
            stopped = PauseManager.TimeOfGame;
            // Loading a scene while paused is expected to clear the pause, and the game clock must
            // not go backwards.
            Engine.LoadScene("LevelMapNew");
            Engine.Step(0.05f);
            Assert.False(PauseManager.IsPaused);
            Assert.True(PauseManager.TimeOfGame >= stopped && PauseManager.timeOnLevel >= 0f);
        }
        finally
        {
            PauseManager.OnPauseTime -= onPause;
            PauseManager.OnPlayTime -= onPlay;
        }
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Yields the given instruction once, then calls done, so a test can see when any yield
    /// instruction has finished.
    /// </summary>
    static IEnumerator Wait(object instruction, Action done)
    {
        yield return instruction;
        done();
    }

    [Fact]
    public void A3_LoadingScreenCoversTheSceneChangeForItsMinimumTimeThenEntersUnpaused()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Engine.Step(0.1f);
        bool entered = false;
        Action onEnter = () => entered = true;
        LevelLoader.OnCompleteEnterToLevel += onEnter;
        // The game is paused before the level load, so entering the level has to unpause it.
        PauseManager.IsPaused = true;
        try
        {
            // Gives every scene loaded from here on an object tagged SceneBuilder.
            SceneManager.sceneLoaded += (scene, mode) => new GameObject("Builder").tag = "SceneBuilder";
            LevelLoader.LoadLevelsMap();
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<UILevelLoader>());
            // After 1 s the scene has already switched, yet the entry event has not fired, because
            // the loading screen is held for its minimum time.
            Engine.Run(1f, 0.1f);
            Assert.Equal("LevelMapNew", SceneManager.GetActiveScene().name);
            Assert.False(entered);

            // Engine.Run with a condition steps until the condition holds or 2 s pass, and returns
            // whether it held.
            Assert.True(Engine.Run(() => entered, 2f, 0.1f));
            Assert.False(PauseManager.IsPaused);
            Assert.False(LevelLoader.isChangeActiveScene);
            // The loading screen is gone only after one more step following entry.
            Engine.Step(0.1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<UILevelLoader>());

            Engine.LoadScene("3 IceCanvas");
            // Loading a location scene directly records that location both in LevelLoader and in
            // the saved last-played location.
            Assert.Equal((TypeLocation.IceCanvas, TypeLocation.IceCanvas), (LevelLoader.currentTypeLocation, GameDataManager.TypeLastPlayningLocation));
        }
        finally
        {
            LevelLoader.OnCompleteEnterToLevel -= onEnter;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void B1_FirstRunSavesTheDefaultProfileAndTheNextStartReadsItBack()
    {
        // A fresh temp file per run keeps saves from earlier runs from being read.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        try
        {
            Host.Build(file);
            Engine.LoadScene("MainMenu");
            // The first run saves the default profile under this PlayerPrefs key as XML.
            Assert.StartsWith("<?xml", PlayerPrefs.GetString("KeySavePlayerData"));
            PlayerProgress progress = GameDataManager.GetPlayerProgress();
            // The default profile starts with 10 candies and English.
            Assert.Equal((10, SystemLanguage.English), (progress.countCandys, progress.language));
            progress.countCandys = 25;
            GameDataManager.SaveUserData();
            // Stops the first game so the second Build starts over and reads the same file.
            Engine.Stop();

            Host.Build(file);
            Engine.LoadScene("MainMenu");
            Assert.Equal(25, GameDataManager.GetPlayerProgress().countCandys);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // Runs even when an assertion fails, so the temp save never lingers.
            File.Delete(file);
        }
    }
}
