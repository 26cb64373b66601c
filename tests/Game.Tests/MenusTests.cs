/*
 * Runs the game's menu scenes end to end as xUnit facts. Each test calls Host.Build, loads a
 * scene, finds screens with FindObjectOfType and fires their buttons by invoking onClick on fields
 * read by name, then checks the active scene, saved progress and on-screen state. Open, Press and
 * Reaches form the common path: load and step once, click, then wait until the expected scene is
 * active and LevelLoader has finished switching. GameDataManager, PauseManager and LevelLoader are
 * reached through statics, so each assertion depends on the steps before it in the same test.
 * Every test ends by requiring Engine.Exceptions to be empty.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenusTests
{
    /// <summary>
    /// FindObjectOfType returns null when no active object of the type exists, which is how the
    /// tests check that a window has closed.
    /// </summary>
    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Host.Get reads the member with this name from the screen, and the cast throws if that member
    /// is not a Button. Calling onClick.Invoke runs the listeners directly, whether or not the
    /// button is interactable.
    /// </summary>
    static void Press(object screen, string button)
    {
        ((Button)Host.Get(screen, button)).onClick.Invoke();
    }

    /// <summary>
    /// Loads a scene and steps once so its objects get an update before the test looks them up with
    /// Find.
    /// </summary>
    static void Open(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step(0.1f);
    }

    /// <summary>
    /// A scene counts as reached only when its name matches and LevelLoader.isChangeActiveScene is
    /// false. A transition that has switched scenes but is still flagged counts as not yet done.
    /// The returned bool is whatever Engine.Run reports within the 5 and 0.1 arguments.
    /// </summary>
    static bool Reaches(string scene)
    {
        return Engine.Run(() => SceneManager.GetActiveScene().name == scene && !LevelLoader.isChangeActiveScene, 5f, 0.1f);
    }

    [Fact]
    public void C1_MainMenuSettingsOpenAndCloseAndPlayStartsTheTutorialBattleThenTheMap()
    {
        Host.Build();
        Open("MainMenu");
        UIMainMenu menu = Find<UIMainMenu>();
        // While the options window is open the main menu must report itself as not interactable.
        // After closing it and waiting 0.2, the window is gone and the menu is interactable again.
        Press(menu, "buttonOpenSetting");
        Engine.Step(0.1f);
        Assert.False(menu.Interactable);
        Press(Find<UIWindowOptions>(), "buttonClose");
        Engine.Run(0.2f, 0.1f);
        Assert.Null(Find<UIWindowOptions>());
        Assert.True(menu.Interactable);

        // On a fresh profile Play leads to the battle scene "1 PentHouse". Once
        // indexStepBasicTutorial is set to 1, the same button leads to the level map instead.
        Press(menu, "buttonPlay");
        Assert.True(Reaches("1 PentHouse"));
        GameDataManager.GetPlayerProgress().indexStepBasicTutorial = 1;
        // The previous press left MainMenu, so the scene is loaded again before the second Play,
        // and the menu is looked up anew because the old instance belonged to the unloaded scene.
        Open("MainMenu");
        Press(Find<UIMainMenu>(), "buttonPlay");
        Assert.True(Reaches("LevelMapNew"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C2_LevelMapPlacesTheMarkerOnANewProfileThenMovesItAndGivesThePendingAwardAndItsButtonsLead()
    {
        Host.Build();
        // Clears the map's stored data so the marker starts as it would on a new profile: at
        // (1,0,0), with every award icon active.
        UILevelMap.ResetData();
        Open("LevelMapNew");
        Engine.Run(0.3f, 0.1f);
        GameObject player = (GameObject)Host.Get(Find<UILevelMap>(), "player");
        Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
        var icons = (GameObject[])Host.Get(Find<UILevelMap>(), "awardIcons");
        Assert.All(icons, icon => Assert.True(icon.activeSelf));

        // Raises the player to level 6 and writes a pending Award with count 3 into the private
        // static lastAward field through reflection. The map then has a move and an award to show
        // when it next opens.
        GameDataManager.GetPlayerProgress().LevelPlayer = 6;
        typeof(GiveAwardOfLocationController).GetField("lastAward", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Award { count = 3 });
        // Going through MainMenu forces LevelMapNew to load afresh, so it reads the new level and
        // the pending award.
        Open("MainMenu");
        Open("LevelMapNew");
        Engine.Run(2.5f, 0.1f);
        player = (GameObject)Host.Get(Find<UILevelMap>(), "player");
        // After 2.5 of run time the marker must be within 0.11 of (5,0,0). The tolerance allows
        // for the marker's last partial step.
        Assert.InRange(Vector3.Distance(new Vector3(5, 0, 0), player.transform.position), 0f, 0.11f);
        Assert.True(Engine.Run(() => Find<UIShowAward>() != null, 3f, 0.1f));
        icons = (GameObject[])Host.Get(Find<UILevelMap>(), "awardIcons");
        // While the award window is shown, the first icon's animator has "give present" set and
        // the award is not yet counted as received. Space then closes the window and gives input
        // back to the map.
        Assert.True(icons[0].GetComponent<Animator>().GetBool("give present"));
        Assert.False(GiveAwardOfLocationController.CheckAwardReceived());
        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.3f, 0.1f);
        Assert.Null(Find<UIShowAward>());
        Assert.True(Find<UILevelMap>().Interactable);

        // Each map button is checked from a freshly loaded map: the shop leads to ShopUnlocks,
        // play to SetupForBattle and exit to MainMenu.
        Press(Find<UILevelMap>(), "buttonGameShop");
        Assert.True(Reaches("ShopUnlocks"));
        Open("LevelMapNew");
        Engine.Run(0.3f, 0.1f);
        Press(Find<UILevelMap>(), "buttonPlayGame");
        Assert.True(Reaches("SetupForBattle"));
        Open("LevelMapNew");
        Engine.Run(0.3f, 0.1f);
        Press(Find<UILevelMap>(), "buttonExit");
        Assert.True(Reaches("MainMenu"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C3_ShopListsMechanismsByCostShowsTheSelectionAndBuysOnlyWithEnoughCandies()
    {
        Host.Build();
        Open("LevelMapNew");
        // The candy count is set before the shop loads, so the screen opens with 20 to spend.
        GameDataManager.CountCandys = 20;
        LevelLoader.LoadShopUnlocks();
        Assert.True(Reaches("ShopUnlocks"));
        UIMechanismShop shop = Find<UIMechanismShop>();
        var media = (RenderHeads.Media.AVProVideo.MediaPlayer)Host.Get(shop, "mediaPlayer");
        // The first section must list its mechanisms in the order TrapStun, TrapSpring, TrapCage.
        // The first entry starts selected, so its name, its cost "5" and its preview video path
        // are shown.
        Assert.Equal(new[] { TypeBehaviourMechanism.TrapStun, TypeBehaviourMechanism.TrapSpring, TypeBehaviourMechanism.TrapCage },
            shop.sectionData[0].contentData.Select(c => c.typeMechanism));
        Assert.Equal("TrapStun", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        Assert.Equal("5", ((Text)Host.Get(shop, "textCostSelectedContent")).text);
        Assert.Equal("MechanismPreview/TrapStun.mp4", media.m_VideoPath);

        shop.sectionData[0].contentData[2].button.onClick.Invoke();
        Assert.Equal("TrapCage", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        // Buying TrapCage takes the count from 20 to 9, so its cost is 11. The purchase shows up
        // in memory and in progress loaded back from PlayerPrefs under "KeySavePlayerData", and an
        // award window opens within 1, which Space closes.
        Press(shop, "buttonBuySelectionContent");
        Assert.Equal(9, GameDataManager.CountCandys);
        Assert.Contains(TypeBehaviourMechanism.TrapCage, GameDataManager.GetAvilableMechanism());
        Assert.Contains(TypeBehaviourMechanism.TrapCage, new XMLSaverToPlayerPrefs<PlayerProgress>("KeySavePlayerData").Load().mechanisms.Select(m => m.type));
        Assert.True(Engine.Run(() => Find<UIShowAward>() != null, 1f, 0.1f));
        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.3f, 0.1f);

        // Turning on the second section's toggle selects that section's first entry,
        // TrapScarecrow.
        shop.sectionData[1].toggle.isOn = true;
        Assert.Equal("TrapScarecrow", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        // With only 9 candies, buying the second entry of that section changes nothing: the count
        // stays 9 and TrapAddForceMass is not owned.
        shop.sectionData[1].contentData[1].button.onClick.Invoke();
        Press(shop, "buttonBuySelectionContent");
        Assert.Equal(9, GameDataManager.CountCandys);
        Assert.DoesNotContain(TypeBehaviourMechanism.TrapAddForceMass, GameDataManager.GetAvilableMechanism());

        Press(shop, "button_CloseWindow");
        Assert.True(Reaches("LevelMapNew"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C3_UpgradeOfAnOwnedMechanismTakesItsCostAndLeavesTheShop()
    {
        Host.Build();
        Open("MainMenu");
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapStun);
        GameDataManager.CountCandys = 20;
        // Sets the static selection before ShopUnlocks loads, so the screen opens with the owned
        // TrapStun already selected.
        UIMechanismShop.selectionContent = TypeBehaviourMechanism.TrapStun;
        Open("ShopUnlocks");
        UIMechanismShop shop = Find<UIMechanismShop>();
        // Buying an owned mechanism upgrades it. The count goes from 20 to 10, TrapStun reaches
        // upgrade level 1 and drops out of the first section, and the selection moves on to
        // TrapCage. The award window appears after a short run.
        Press(shop, "buttonBuySelectionContent");
        Assert.Equal(10, GameDataManager.CountCandys);
        Assert.Equal(1, GameDataManager.GetPlayerProgress().GetUpgradeMechanism(TypeBehaviourMechanism.TrapStun));
        Assert.DoesNotContain(shop.sectionData[0].contentData, c => c.typeMechanism == TypeBehaviourMechanism.TrapStun);
        Assert.Equal("TrapCage", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        Engine.Run(0.2f, 0.1f);
        Assert.NotNull(Find<UIShowAward>());

        // TrapSpring is made owned while the screen stays open. With TrapStun gone it is now entry
        // 0, so buying it upgrades it to level 1. It then drops out too, and clicking entry 0
        // again selects TrapCage.
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapSpring);
        shop.sectionData[0].contentData[0].button.onClick.Invoke();
        Press(shop, "buttonBuySelectionContent");
        Assert.Equal(1, GameDataManager.GetPlayerProgress().GetUpgradeMechanism(TypeBehaviourMechanism.TrapSpring));
        shop.sectionData[0].contentData[0].button.onClick.Invoke();
        Assert.Equal("TrapCage", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C4_CountersShowTheValuesAndFollowTheirChanges()
    {
        Host.Build();
        Open("LevelMapNew");
        GameDataManager.CountCandys = 42;
        GameDataManager.CountEnergy = 7;
        GameDataManager.CountSpin = 3;
        // Details are added through AddCountDetail rather than assigned, so with a fresh profile
        // the counter shows 5. One step lets the counters pick up the new values.
        GameDataManager.AddCountDetail(5);
        Engine.Step(0.1f);
        string Count(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;
        Assert.Equal(("42", "7", "3", "5"), (Count("Candys"), Count("Energy"), Count("Spins"), Count("Details")));
        Assert.Equal(GameDataManager.LevelPlayer.ToString(), Count("PlayerLevel"));
        // Compared to three decimal places, since fillAmount is a float set from the stored
        // location progress.
        Assert.Equal(GameDataManager.ProgressLocation, GameObject.Find("ProgressLocation").GetComponentInChildren<Image>().fillAmount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SetupForBattle_ChosenOwnedMechanismsGoToTheBattleAndTheShopButtonLeadsToTheShop()
    {
        Host.Build();
        Open("MainMenu");
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapStun);
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapCage);
        // Owning TrapStun and TrapCage gives the setup screen exactly two toggles. Turning on only
        // the second one makes TrapCage the sole selected mechanism passed to the battle.
        LevelLoader.LoadSetupForBattleLevel(0);
        Assert.True(Reaches("SetupForBattle"));
        UIPreparingBattle screen = Find<UIPreparingBattle>();
        Toggle[] toggles = ((Transform)Host.Get(screen, "parentToggles")).GetComponentsInChildren<Toggle>();
        Assert.Equal(2, toggles.Length);
        toggles[1].isOn = true;
        Press(screen, "buttonPlay");
        Assert.Equal(new[] { TypeBehaviourMechanism.TrapCage }, GameDataManager.SelectionTypesMechanisms);
        Assert.True(Reaches("1 PentHouse"));

        // A second visit to the same setup screen checks that its shop button leads to
        // ShopUnlocks.
        LevelLoader.LoadSetupForBattleLevel(0);
        Assert.True(Reaches("SetupForBattle"));
        Press(Find<UIPreparingBattle>(), "buttonShop");
        Assert.True(Reaches("ShopUnlocks"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SetupForBattle_TutorModesDarkenAllButTheirObjectsCallBackAndRevert()
    {
        Host.Build();
        Open("MainMenu");
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapStun);
        Open("SetupForBattle");
        UIPreparingBattle screen = Find<UIPreparingBattle>();
        Button shop = (Button)Host.Get(screen, "buttonShop"), play = (Button)Host.Get(screen, "buttonPlay");
        Toggle mechanism = ((Transform)Host.Get(screen, "parentToggles")).GetComponentInChildren<Toggle>();
        int calls = 0;

        // Tutor8_Mod keeps the shop button white and darkens the play button. Clicking shop runs
        // the callback, which raises calls to 1, and Tutor8_RevertMod restores play to white.
        UIPreparingBattle.Tutor8_Mod(new GameObject[0], () => calls++);
        Assert.Equal(Color.white, shop.image.color);
        Assert.NotEqual(Color.white, play.image.color);
        shop.onClick.Invoke();
        Assert.Equal(1, calls);
        UIPreparingBattle.Tutor8_RevertMod();
        Assert.Equal(Color.white, play.image.color);

        // Tutor10_Mod highlights the mechanism toggle, and switching it on runs its callback,
        // which brings calls to 2. Tutor10_1_Mod then leaves the toggle darkened.
        UIPreparingBattle.Tutor10_Mod(new GameObject[0], () => calls++);
        Assert.Equal(Color.white, mechanism.image.color);
        mechanism.isOn = true;
        UIPreparingBattle.Tutor10_RevertMod();
        UIPreparingBattle.Tutor10_1_Mod(new GameObject[0], () => calls++);
        Assert.NotEqual(Color.white, mechanism.image.color);
        UIPreparingBattle.Tutor10_RevertMod();
        UIPreparingBattle.Tutor10_RevertMod();
        // Tutor16_Mod takes the objects to keep lit: play stays white along with the mechanism
        // toggle, while shop is darkened until Tutor16_RevertMod. calls stays at 2 because neither
        // Tutor10_1_Mod nor Tutor16_Mod ran a callback.
        UIPreparingBattle.Tutor16_Mod(new[] { play.gameObject });
        Assert.Equal((Color.white, Color.white), (mechanism.image.color, play.image.color));
        Assert.NotEqual(Color.white, shop.image.color);
        UIPreparingBattle.Tutor16_RevertMod();
        Assert.Equal(Color.white, shop.image.color);
        Assert.Equal(2, calls);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C7_TextsComeInTheProfilesLanguage()
    {
        Host.Build();
        Open("MainMenu");
        // Replaces the loaded localization texts so that language 0 and language 1 each hold a
        // single "play" entry. Before the profile's language changes, GetTextById returns the
        // language 0 text.
        var data = Resources.Load<Torvalio.Localization.LocalizationData>("LocalizationData");
        data.languages[0].texts = new[] { new Torvalio.Localization.TranslatableText { id = "play", translatabaleText = "Play" } };
        data.languages[1].texts = new[] { new Torvalio.Localization.TranslatableText { id = "play", translatabaleText = "Играть" } };
        Assert.Equal("Play", LocalizationFacade.GetTextById("play"));
        GameDataManager.GetPlayerProgress().language = SystemLanguage.Russian;
        // The label is built while inactive so that textID is in place before activation.
        // TranslatableUIText brings the selector and Text components that the next lines fetch,
        // and turning the label on fills in the Russian text chosen by the profile.
        var label = new GameObject("Label");
        label.SetActive(false);
        label.AddComponent<Torvalio.Localization.TranslatableUIText>();
        label.GetComponent<Torvalio.Localization.TranslatableStringSelector>().textID = "play";
        label.SetActive(true);
        Assert.Equal("Играть", label.GetComponent<Text>().text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C8_AudioSettingsAreSavedAndAppliedAndMusicCrossfadesToAnotherClip()
    {
        Host.Build();
        Open("MainMenu");
        // Starts from default audio settings. Creating AudioData writes them to PlayerPrefs under
        // "CustomAudioSetting" with music volume 1.
        AudioData.audioCustumSetting = new AudioData.AudioCustumSetting();
        // Playing a clip through StaticSoundPlayer creates the "StaticSoundPlayer" object whose
        // volume is checked below.
        StaticSoundPlayer.Play(AudioClip.Create("click", 100, 1, 100, false));
        new GameObject("Audio").AddComponent<AudioData>();
        Assert.Contains("<volumeMusic>1</volumeMusic>", PlayerPrefs.GetString("CustomAudioSetting"));
        var music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<LoadVolume>().typeAudio = TypeAudio.music;
        Press(Find<UIMainMenu>(), "buttonOpenSetting");
        Engine.Step(0.1f);
        ((Slider)Host.Get(Find<UIWindowOptions>(), "sliderMusic")).value = 0.5f;
        ((Toggle)Host.Get(Find<UIWindowOptions>(), "toggleSound")).isOn = false;
        Assert.Contains("<enableSound>false</enableSound>", PlayerPrefs.GetString("CustomAudioSetting"));
        Assert.Contains("<volumeMusic>0.5</volumeMusic>", PlayerPrefs.GetString("CustomAudioSetting"));
        Engine.Step(0.1f);
        Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);
        Assert.Equal(0f, GameObject.Find("StaticSoundPlayer").GetComponent<AudioSource>().volume);

        AudioData.audioCustumSetting = new AudioData.AudioCustumSetting();
        Engine.AddResource("Musics/a", AudioClip.Create("a", 6000, 1, 100, false));
        Engine.AddResource("Musics/b", AudioClip.Create("b", 6000, 1, 100, false));
        var playerObject = new GameObject("MusicPlayer");
        // The MusicPlayer is set up while inactive so its menu clip names "a" and "b" are in place
        // before it starts. Both clips are loaded from Resources under "Musics/".
        playerObject.SetActive(false);
        playerObject.AddComponent<AudioSource>();
        MusicPlayer player = playerObject.AddComponent<MusicPlayer>();
        Host.Set(Host.Get(player, "menuClips"), "audioClips", new[] { "a", "b" });
        playerObject.SetActive(true);
        Engine.Step(0.1f);
        // The player starts on "b" and still has it 1 into playback. Each clip is 6000 samples at
        // 100 Hz, 60 seconds long, so the switch to "a" within the next 6 comes well before "b"
        // could end, and the source keeps playing.
        Assert.Equal("b", player.activeClip.name);
        player.Play();
        Engine.Run(1f, 0.1f);
        Assert.Equal("b", player.activeClip.name);
        Engine.Run(6f, 0.1f);
        Assert.Equal("a", player.activeClip.name);
        Assert.True(playerObject.GetComponent<AudioSource>().isPlaying);

        var sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>().clip = AudioClip.Create("step", 6000, 1, 100, false);
        sound.GetComponent<AudioSource>().Play();
        // An AudioElement source playing under an AudioController must stop on OnPauseTime and
        // play again on OnPlayTime.
        new GameObject("AudioController").AddComponent<AudioController>();
        sound.AddComponent<AudioElement>();
        Engine.Step(0.1f);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        AudioController.i.OnPauseTime();
        Assert.False(sound.GetComponent<AudioSource>().isPlaying);
        AudioController.i.OnPlayTime();
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C9_EscapeAsksToQuitCancelClosesAndOkQuits()
    {
        Host.Build();
        Open("MainMenu");
        // Escape needs two steps before the confirm dialog can be found. Cancel closes it without
        // asking to quit, and a second Escape followed by OK sets QuitRequested.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Press(Find<UIConfirmAction>(), "_buttonCancel");
        Engine.Run(0.2f, 0.1f);
        Assert.Null(Find<UIConfirmAction>());
        Assert.False(Engine.QuitRequested);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Press(Find<UIConfirmAction>(), "_buttonOk");
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C5_HudShowsProgressAndEnergyPauseMenuContinuesAndExitsAndTipsUnpauseOnClose()
    {
        Host.Build();
        Open("MainMenu");
        // The handler stays subscribed for the rest of the test, so Host.BattleScreens runs on
        // every later scene load, restarts included.
        SceneManager.sceneLoaded += (scene, mode) => Host.BattleScreens();
        LevelLoader.LoadSelectedBattle();
        Assert.True(Reaches("1 PentHouse"));
        Engine.Step(0.1f);
        UIBattle hud = UIBattle.i;
        Assert.True(hud.enabled);
        Assert.True(((GameObject)Host.Get(hud, "energyProgressBar")).activeSelf);
        // Both progress sources are set to 0.4, and one step later the HUD's enemy spawn bar shows
        // the same value.
        BattleProcessed.i.processWorkGM.Progress.Progress = BattleProcessed.i.processSpawnJelly.Progress.Progress = 0.4f;
        Engine.Step(0.1f);
        Assert.Equal(0.4f, ((ProgressBar3D)Host.Get(hud, "sourceIProgressProgrammSpawnEnemy")).Progress);

        // The tips button pauses the game. Closing the tip with Space unpauses it and gives input
        // back to the HUD.
        hud.buttonTips.onClick.Invoke();
        Assert.True(PauseManager.IsPaused);
        Engine.Run(0.2f, 0.1f);
        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.2f, 0.1f);
        Assert.False(PauseManager.IsPaused);
        Assert.True(hud.Interactable);

        // Escape opens the battle menu, pauses and hides the pause button. Opening settings hides
        // the exit button until the options window closes, and Continue unpauses, removes the menu
        // and brings the pause button back.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.2f, 0.1f);
        UIBattleMenu menu = Find<UIBattleMenu>();
        Assert.True(PauseManager.IsPaused);
        Assert.False(hud.buttonPause.GetComponent<Image>().enabled);
        menu.buttonSetting.onClick.Invoke();
        Engine.Step(0.1f);
        Assert.False(menu.buttonExit.gameObject.activeSelf);
        Press(Find<UIWindowOptions>(), "buttonClose");
        Engine.Run(0.2f, 0.1f);
        Assert.True(menu.buttonExit.gameObject.activeSelf);
        menu.buttonContinue.onClick.Invoke();
        Engine.Run(0.2f, 0.1f);
        Assert.False(PauseManager.IsPaused);
        Assert.Null(Find<UIBattleMenu>());
        Assert.True(hud.Interactable && hud.buttonPause.GetComponent<Image>().enabled);
        // Switching the functional groups to Battle must enable the FunctionalGroupBattle
        // component one step later.
        BattleFunctionalGroups.ChangeActiveFunctional(TypeBattleFunctional.Battle);
        Engine.Step(0.1f);
        Assert.True(BattleFunctionalGroups.i.GetComponent<FunctionalGroupBattle>().enabled);

        hud.buttonPause.onClick.Invoke();
        Engine.Run(0.2f, 0.1f);
        // Restart marks a scene change at once, reloads "1 PentHouse" and leaves the game
        // unpaused. Exit from a second pause goes to MainMenu.
        Find<UIBattleMenu>().buttonRestart.onClick.Invoke();
        Assert.True(LevelLoader.isChangeActiveScene);
        Assert.True(Reaches("1 PentHouse"));
        Assert.False(PauseManager.IsPaused);
        Engine.Step(0.1f);
        UIBattle.i.buttonPause.onClick.Invoke();
        Engine.Run(0.2f, 0.1f);
        Find<UIBattleMenu>().buttonExit.onClick.Invoke();
        Assert.True(Reaches("MainMenu"));

        // With indexStepBasicTutorial at 1, Restart leads to SetupForBattle rather than reloading
        // the battle.
        GameDataManager.GetPlayerProgress().indexStepBasicTutorial = 1;
        LevelLoader.LoadSelectedBattle();
        Assert.True(Reaches("1 PentHouse"));
        Engine.Step(0.1f);
        UIBattle.i.buttonPause.onClick.Invoke();
        Engine.Run(0.2f, 0.1f);
        Find<UIBattleMenu>().buttonRestart.onClick.Invoke();
        Assert.True(Reaches("SetupForBattle"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C6_StoryDialogPlaysItsLinesAfterVictoryIsSavedAsShownThenTheVictoryGoesOn()
    {
        Host.Build();
        Open("MainMenu");
        SceneManager.sceneLoaded += (scene, mode) => Host.BattleScreens();
        LevelLoader.LoadSelectedBattle();
        Assert.True(Reaches("1 PentHouse"));
        // Adds a BattleControllerOveral so that BattleControllerBase.i has a controller to call
        // victory on.
        new GameObject("BattleController").AddComponent<BattleControllerOveral>();
        // The activator is built inactive so that id 3 and the 0.2 delay are set before it starts.
        // It then has 0.5 to get ready before victory is called.
        var activator = new GameObject("Story");
        activator.SetActive(false);
        Host.Set(activator.AddComponent<DialogOfPrsonsActivator>(), "id", (byte)3);
        Host.Set(activator.GetComponent<DialogOfPrsonsActivator>(), "timeDeley", 0.2f);
        activator.SetActive(true);
        Engine.Run(0.5f, 0.1f);
        BattleControllerBase.i.CallVictory();
        Engine.Step(0.1f);
        // The dialog opens on its first line, pauses the game and hides the pause button. After
        // 2.4 the second line is shown with the right background.
        UIDialogOfPersons window = Find<UIDialogOfPersons>();
        Text text = (Text)Host.Get(window, "textPeson");
        Assert.Equal("Gnomes are coming!", text.text);
        Assert.True(PauseManager.IsPaused);
        Assert.False(UIBattle.i.buttonPause.GetComponent<Image>().enabled);
        Engine.Run(2.4f, 0.1f);
        Assert.Equal("Save the candy.", text.text);
        Assert.True(((GameObject)Host.Get(window, "rightBG")).activeSelf);
        // Even 0.7 after the last line, story 3 is not saved as shown. Only the mouse press closes
        // the window and records it.
        Engine.Run(0.7f, 0.1f);
        Assert.False(GameDataManager.CheackFactShownStoryDialog(3));

        Engine.SetMouseButton(0, true);
        // Within 0.4 of the click the dialog must close. The game is then unpaused, story 3 is
        // saved as shown and the victory group is enabled.
        Assert.True(Engine.Run(() => Find<UIDialogOfPersons>() == null, 0.4f, 0.1f));
        Assert.False(PauseManager.IsPaused);
        Assert.True(GameDataManager.CheackFactShownStoryDialog(3));
        Assert.True(BattleFunctionalGroups.i.GetComponent<FunctionalGroupBattleVictory>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_AnimatorAndObjectsFollowTheStatePauseFreezesAnimatorsAndDarkeningReverts()
    {
        Host.Build();
        Open("MainMenu");
        var go = new GameObject("Factory");
        // The factory is built inactive so every field set through Host.Set is in place before the
        // components wake. AnimationBySetInteger drives its animator from the state, and
        // ActiveFromChangeState shows the Fx child only in Work.
        go.SetActive(false);
        AICannonJellyState state = go.AddComponent<AICannonJellyState>();
        Animator animator = go.AddComponent<Animator>();
        var anim = go.AddComponent<Torvalio.AnimatorsController.AnimationBySetInteger>();
        Host.Set(anim, "sourceBehaviour", state);
        Host.Set(anim, "animators", new[] { animator });
        Host.Set(anim, "coeffSpeedAnim", 2f);
        var active = go.AddComponent<ActiveFromChangeState>();
        GameObject fx = Host.Child("Fx", go.transform);
        var byState = new ActiveFromChangeState.SetActiveByState { states = new[] { (int)AICannonJellyState.FactoryState.Work } };
        Host.Set(byState, "obj", fx);
        Host.Set(active, "objects", new[] { byState });
        Host.Set(active, "sourceBahaviuor", state);
        go.SetActive(true);
        new GameObject("Mediator").AddComponent<PauseManegerMediator>();

        // Each state change is seen without a step. The animator's "state" integer follows at
        // once, and Fx is active in Work and inactive in Attack.
        state.State = AICannonJellyState.FactoryState.Work;
        Assert.Equal((int)AICannonJellyState.FactoryState.Work, animator.GetInteger("state"));
        Assert.True(fx.activeSelf);
        state.State = AICannonJellyState.FactoryState.Attack;
        Assert.False(fx.activeSelf);

        // With PauseManegerMediator present, pausing sets the animator speed to 0 after one step,
        // and unpausing sets it to 1.
        PauseManager.IsPaused = true;
        Engine.Step(0.1f);
        Assert.Equal(0f, animator.speed);
        PauseManager.IsPaused = false;
        Engine.Step(0.1f);
        Assert.Equal(1f, animator.speed);

        Image image = Host.Child<Image>("Image", go.transform);
        // The effect is built inactive so its color and mix are set first. Mixing white with black
        // at 0.5 gives 0.5 in each color channel, and alpha stays 1.
        var dark = new GameObject("Dark");
        dark.SetActive(false);
        Host.Set(dark.AddComponent<GUIColorEffcetActivator>(), "color", Color.black);
        Host.Set(dark.GetComponent<GUIColorEffcetActivator>(), "mix", 0.5f);
        dark.SetActive(true);
        Engine.Step(0.1f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), image.color);
        // Destroy only takes effect at the end of the frame, so the step lets the effect go and
        // the image return to white.
        Object.Destroy(dark);
        Engine.Step(0.1f);
        Assert.Equal(Color.white, image.color);
        Assert.Empty(Engine.Exceptions);
    }
}
