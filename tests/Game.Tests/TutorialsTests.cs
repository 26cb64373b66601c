/*
 * Tests tutorial activators and tutorial steps against a built game: when a tutorial appears, how
 * it pauses the game and locks or hides other UI, when a step reports success or failure, and that
 * completed tutorials are saved and not shown again. Battle, Setup, Shop, Hud and GnomeField each
 * build a different starting scene, and Host.Get, Host.Set and Raise reach private fields and
 * non-public static events by reflection. Run instantiates a step prefab and routes its callBack
 * into the reported field, which stays null until the step reports. Handlers added to
 * LevelLoader.OnCompleteEnterToLevel, including an activator's own private handler through Forget,
 * are removed in finally blocks so they cannot fire in later tests.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialsTests
{
    static void Battle()
    {
        // Most battle-side tests start here: the 1 PentHouse scene with the tutorial message and
        // tutorial items added by Host.
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.TutorialMessage();
        Host.TutorialItems();
    }

    /// <summary>Whether the message shows an active content named so.</summary>
    static bool Shows(UITutorialMessage message, string content)
    {
        // Instantiated content carries Unity's "(Clone)" suffix; activeInHierarchy makes hidden
        // content count as not shown, so the same content can read false after PressStart and true
        // again on a retry.
        return message.transform.Cast<Transform>().Any(c => c.name == content + "(Clone)" && c.gameObject.activeInHierarchy);
    }

    static void PressStart(UITutorialMessage message)
    {
        ((Button)Host.Get(message, "buttonStart")).onClick.Invoke();
        // The step after invoking the private buttonStart listeners lets the started tutorial step
        // run its first frame.
        Engine.Step(0.05f);
    }

    /// <summary>Raises a static event as its class does, where that class needs another area's machinery.</summary>
    static void Raise(Type type, string name, params object[] args)
    {
        // A field-like event keeps its subscribers in a field of the same name, so invoking that
        // delegate calls every subscriber; with no subscribers the field is null and nothing is
        // raised.
        var handler = (Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        handler?.DynamicInvoke(args);
    }

    [Fact]
    public void I1_LevelTutorialWaitsPausesRunsEachStepRestartsAFailedOneThenSavesAndUnpauses()
    {
        Battle();
        // BattleFunctionalGroups is added so the tutorial has a FunctionalGroupBattle to disable
        // while its message shows.
        new GameObject("Battle").AddComponent<BattleFunctionalGroups>();
        var drag = Host.TutorialStep<Tutorial_27_DragCandy>();
        Host.TutorialPoint(drag, "pointStart", Vector3.zero);
        Host.TutorialPoint(drag, "pointEnd", new Vector3(5, 0, 0));
        // Activator for tutorial id 3 with two steps, each paired with the message content shown
        // before it: DragCandy for the drag, then ConfirmPlace.
        var activator = Host.TutorialActivator<TutorialActivatorForLevel>(3,
            (drag, Engine.CreatePrefab("DragCandy")), (Host.TutorialStep<Tutorial_12_ConfirmPlace>(), Engine.CreatePrefab("ConfirmPlace")));
        // With a 1 s activation delay, no message exists at 0.5 s and one does by 1.5 s.
        Host.Set(activator, "timeWaitActivation", 1f);
        activator.gameObject.SetActive(true);
        var battle = BattleFunctionalGroups.i.GetComponent<FunctionalGroupBattle>();

        Engine.Run(0.5f, 0.05f);
        Assert.Null(Object.FindObjectOfType<UITutorialMessage>());
        Engine.Run(1f, 0.05f);
        var message = Object.FindObjectOfType<UITutorialMessage>();
        Assert.True(Shows(message, "DragCandy"));
        Assert.True(PauseManager.IsPaused);
        Assert.False(battle.enabled);

        PressStart(message);
        Assert.False(Shows(message, "DragCandy"));
        Candy candy = Object.FindObjectOfType<Candy>();
        candy.OnBeginDrag(null);
        // The drag ends at x = 1, short of pointEnd at x = 5, so the step fails, its candy is
        // removed, and the same DragCandy content comes back for a retry.
        candy.transform.position = new Vector3(1, 0, 0);
        candy.OnEndDrag(null);
        Engine.Step(0.05f);
        Assert.True(Shows(message, "DragCandy"));
        Assert.Null(Object.FindObjectOfType<Candy>());

        PressStart(message);
        candy = Object.FindObjectOfType<Candy>();
        candy.OnBeginDrag(null);
        // Ending at x = 5 reaches pointEnd, so this attempt succeeds and moves on to ConfirmPlace;
        // id 3 is not saved yet because a step remains.
        candy.transform.position = new Vector3(5, 0, 0);
        candy.OnEndDrag(null);
        Engine.Step(0.05f);
        Assert.True(Shows(message, "ConfirmPlace"));
        Assert.False(GameDataManager.CheckFactCompleteTutorial(3));

        PressStart(message);
        // Creating and then destroying a SystemBuildMechanism ends the ConfirmPlace step; the
        // tutorial then saves id 3, closes the message, unpauses, re-enables the battle group and
        // removes the activator.
        var build = new GameObject("Build").AddComponent<SystemBuildMechanism>();
        Engine.Step(0.05f);
        Object.Destroy(build.gameObject);
        Engine.Run(0.2f, 0.05f);
        Assert.True(GameDataManager.CheckFactCompleteTutorial(3));
        Assert.Null(Object.FindObjectOfType<UITutorialMessage>());
        Assert.False(PauseManager.IsPaused);
        Assert.True(battle.enabled);
        // A destroyed Unity object compares equal to null through Unity's overloaded operator, so
        // this checks that the activator was destroyed.
        Assert.True(activator == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I1_ACompletedTutorialIsNotShownAgainABasicOneByTheBasicCounter()
    {
        Battle();
        GameDataManager.SetFactCompleteTutorial(3);
        var byId = Host.TutorialActivator<TutorialActivator_3>(3);
        var basic = Host.TutorialActivator<TutorialActivator_5>(7);
        // Id 7 itself is never saved; this activator is skipped only because it is marked basic
        // and the basic counter is set below.
        Host.Set(basic, "isBasicTutorial", true);
        var fresh = Host.TutorialActivator<TutorialActivatorEnemyInfo>(8);
        GameDataManager.SetFactCompleteBasicTutorial();
        foreach (TutorialActivatorBase activator in new TutorialActivatorBase[] { byId, basic, fresh })
        {
            activator.gameObject.SetActive(true);
        }
        Engine.Step(0.05f);
        // Activators for completed tutorials destroy themselves when activated, so only the
        // unsaved, non-basic id 8 remains.
        Assert.True(byId == null && basic == null);
        Assert.True(fresh != null);
        Assert.Empty(Engine.Exceptions);
    }

    static int Shown(int id)
    {
        // Counts pointer clones named Tutor followed by the id; 1 means shown exactly once and 0
        // means not shown.
        return Object.FindObjectsOfType<TutorialPointerToTarget>().Count(t => t.name == "Tutor" + id + "(Clone)");
    }

    static void Forget(TutorialActivatorFromEvents events)
    {
        // A delegate created for the same private method and the same target equals the subscribed
        // one, so this removes the activator's handler from the static event.
        MethodInfo method = typeof(TutorialActivatorFromEvents).GetMethod("OnCompleteBuildScene", BindingFlags.Instance | BindingFlags.NonPublic);
        LevelLoader.OnCompleteEnterToLevel -= (Action)method.CreateDelegate(typeof(Action), events);
    }

    [Fact]
    public void I2_EachBattleTriggerShowsItsTutorialOnceAndSavesIt()
    {
        Battle();
        var events = Host.TutorialsFromEvents();
        try
        {
            Engine.Step(0.05f);
            // The detail is placed at (2, 0, 1) so the pointer for tutorial 2 can be checked
            // against its position below.
            GameObject detail = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Detail, new Vector3(2, 0, 1));
            var combo = new GameObject("Combo").AddComponent<ComboManager>();
            combo.enabled = false;
            var build = new GameObject("Build").AddComponent<SystemBuildMechanism>();
            Engine.Step(0.05f);
            // The battle triggers are raised one at a time: rage at 30, low energy, entering the
            // build UI, then a place change.
            combo.CurrentRage = 30;
            Raise(typeof(EnergyManager), "OnEnergyLow");
            Raise(typeof(UIBuildMechanisms), "OnEnter");
            Raise(typeof(ManagerSelectFreeCellOnGrid), "OnChangePlace", Vector3.zero);
            // A single OnChangePlace does not yet show tutorial 7; it appears after the second
            // one.
            Assert.Equal(0, Shown(7));
            Raise(typeof(ManagerSelectFreeCellOnGrid), "OnChangePlace", Vector3.zero);
            Engine.Step(0.05f);

            foreach (int id in new[] { 0, 1, 2, 6, 7, 9 })
            {
                Assert.Equal((id, 1), (id, Shown(id)));
                // Each of these ids must have exactly one pointer and be saved as completed.
                Assert.True(GameDataManager.CheckFactCompleteTutorial(id));
            }
            Assert.Equal(detail.transform.position, Object.FindObjectsOfType<TutorialPointerToTarget>().First(t => t.name == "Tutor2(Clone)").transform.position);

            // Repeating the triggers (rage falling and rising again, the build UI reopening, a new
            // detail) must not show tutorials 0, 6 or 2 a second time.
            combo.CurrentRage = 0;
            combo.CurrentRage = 30;
            Raise(typeof(UIBuildMechanisms), "OnEnter");
            BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Detail);
            Engine.Step(0.05f);
            Assert.Equal((1, 1, 1), (Shown(0), Shown(6), Shown(2)));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            Forget(events);
        }
    }

    [Fact]
    public void I2_EnteringSetupAndShopPicksTheTutorialByMechanismsAndGivesCandiesOnce()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        var events = Host.TutorialsFromEvents();
        bool entered = false;
        Action onEnter = () => entered = true;
        LevelLoader.OnCompleteEnterToLevel += onEnter;
        // Clears the entered flag, runs the loader, waits up to 5 s for the entry event, then
        // checks that the given tutor is shown once; an id below 0 skips that check.
        Action<Action, int> enter = (load, id) =>
        {
            entered = false;
            load();
            Assert.True(Engine.Run(() => entered, 5f, 0.1f));
            Assert.True(id < 0 || Shown(id) == 1);
        };
        try
        {
            // With 4 candies, the first shop visit shows tutorial 5 and leaves the count at 10.
            GameDataManager.CountCandys = 4;
            enter(LevelLoader.LoadShopUnlocks, 5);
            Assert.Equal(10, GameDataManager.CountCandys);
            GameDataManager.CountCandys = 0;
            // The setup screen picks its tutorial by state: 0 candies and no extra mechanism give
            // 3, owning CandyElectroBomb gives 4, 10 candies give 10, and upgrading that mechanism
            // to level 1 gives 11.
            enter(() => LevelLoader.LoadSetupForBattleLevel(0), 3);
            GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.CandyElectroBomb);
            enter(() => LevelLoader.LoadSetupForBattleLevel(0), 4);
            GameDataManager.CountCandys = 10;
            enter(() => LevelLoader.LoadSetupForBattleLevel(0), 10);
            GameDataManager.GetPlayerProgress().SetUpgradeMechanism(TypeBehaviourMechanism.CandyElectroBomb, (byte)1);
            enter(() => LevelLoader.LoadSetupForBattleLevel(0), 11);
            GameDataManager.CountCandys = 0;
            // A second shop visit with 0 candies shows no tutor 5 and adds nothing, so the candies
            // are given only once.
            enter(LevelLoader.LoadShopUnlocks, -1);
            Assert.Equal((0, 0), (Shown(5), GameDataManager.CountCandys));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            LevelLoader.OnCompleteEnterToLevel -= onEnter;
            Forget(events);
        }
    }

    /// <summary>
    /// The result last passed to a step's callBack: null until it reports, then true for success or
    /// false for failure.
    /// </summary>
    bool? reported;

    /// <summary>The step controller made from its prefab as the activator does, reporting into <see cref="reported"/>.</summary>
    T Run<T>(T prefab) where T : TutorialController
    {
        reported = null;
        T step = Object.Instantiate(prefab);
        step.callBack = success => reported = success;
        // One step lets the new controller run its setup before the test checks what it changed.
        Engine.Step(0.05f);
        return step;
    }

    static JellyBase[] Jellies()
    {
        return Object.FindObjectsOfType<JellyBase>();
    }

    [Fact]
    public void I3_DragJellyPausesWhenItLandsAndFailsOnAShortDrag()
    {
        Battle();
        FactoryItems[] factories = Host.TutorialJellyAndFactories();
        var prefab = Host.TutorialStep<Tutorial_1_DragJelly>();
        Host.TutorialPoint(prefab, "pointStartJelly", Vector3.zero);
        Host.TutorialPoint(prefab, "pointEndJelly", new Vector3(5, 0, 0));
        // While this step runs every factory is hidden and a single red jelly is spawned.
        Run(prefab);
        Assert.All(factories, f => Assert.False(f.gameObject.activeSelf));
        JellyBase jelly = Jellies().Single();
        Assert.Equal(JellyColor.red, jelly.Color);

        // A landing jelly (Idle) pauses the game and picking it up (Dragable) unpauses it.
        jelly.State = JellyState.Idle;
        Assert.True(PauseManager.IsPaused);
        jelly.State = JellyState.Dragable;
        Assert.False(PauseManager.IsPaused);
        // Thrown from x = 1, short of pointEndJelly at x = 5, so the step reports failure, removes
        // the jelly and shows the factories again.
        jelly.transform.position = new Vector3(1, 0, 0);
        jelly.State = JellyState.Fly;
        Engine.Step(0.05f);
        Assert.Equal(false, reported);
        Assert.Empty(Jellies());
        Assert.All(factories, f => Assert.True(f.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_JellyToFactorySucceedsWhenTheDraggedJellyEntersTheFactory()
    {
        Battle();
        FactoryItems[] factories = Host.TutorialJellyAndFactories();
        var prefab = Host.TutorialStep<Tutorial_2_JellyToFactory>();
        Host.TutorialPoint(prefab, "pointStartJelly", Vector3.zero);
        Host.TutorialPoint(prefab, "pointEndJelly", Vector3.zero);
        Run(prefab);
        // Only the first factory is used, set to red, while the second stays hidden until the step
        // succeeds.
        Assert.False(factories[1].gameObject.activeSelf);
        Assert.Equal(JellyColor.red, factories[0].Color);
        JellyBase jelly = Jellies().Single();
        jelly.State = JellyState.Idle;
        jelly.State = JellyState.Dragable;
        // Reaching InFactory reports success at once, without waiting for a step.
        jelly.State = JellyState.InFactory;
        Assert.Equal(true, reported);
        Assert.True(factories[1].gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_TwoJelliesToFactoriesSucceedWhenBothFactoriesStartedAndWentEmpty()
    {
        Battle();
        FactoryItems[] factories = Host.TutorialJellyAndFactories();
        var prefab = Host.TutorialStep<Tutorial_3_JellyToFactory>();
        foreach (string point in new[] { "pointFirstJelly", "pointSecondJelly", "pointFirstFactory", "pointSecondFactory" })
        {
            Host.TutorialPoint(prefab, point, Vector3.zero);
        }
        Run(prefab);
        // The two factories are set to blue and red.
        Assert.Equal((JellyColor.blue, JellyColor.red), (factories[0].Color, factories[1].Color));
        Jellies()[0].State = JellyState.Idle;
        // Moving one jelly does not pause; the pause comes only once every jelly is Idle.
        Jellies()[0].State = JellyState.MoveLeft;
        Assert.False(PauseManager.IsPaused);
        foreach (JellyBase jelly in Jellies())
        {
            jelly.State = JellyState.Idle;
        }
        Assert.True(PauseManager.IsPaused);
        factories[0].State = FactoryItems.FactoryState.StartingProcess;
        factories[1].State = FactoryItems.FactoryState.StartingProcess;
        factories[0].State = FactoryItems.FactoryState.Empty;
        Engine.Step(0.05f);
        // Success needs both factories to start and both to become Empty, so nothing is reported
        // after only the first empties.
        Assert.Null(reported);
        factories[1].State = FactoryItems.FactoryState.Empty;
        Engine.Step(0.05f);
        Assert.Equal(true, reported);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_FactoryChangeColorSucceedsAfterTheSecondJellyOfTheNewColourIsWorked()
    {
        Battle();
        FactoryItems[] factories = Host.TutorialJellyAndFactories();
        Host.TutorialJellyColors();
        new GameObject("Battle").AddComponent<JellyColorSpawnList>();
        var prefab = Host.TutorialStep<Tutorial_6_FactoryChangeColor>();
        Host.TutorialPoint(prefab, "pointJelly", Vector3.zero);
        Run(prefab);
        Jellies().Single().State = JellyState.Dragable;
        Jellies().Single().State = JellyState.Fly;
        // Throwing the jelly before it is worked fails the step and leaves the game unpaused.
        Assert.Equal((false, false), (reported, PauseManager.IsPaused));
        Run(prefab);
        FactoryItems right = factories[1];
        Assert.False(factories[0].gameObject.activeSelf);
        Assert.Equal(JellyColor.blue, right.Color);

        // The first moveItem turns the right factory from blue to red and spawns a second jelly;
        // the next moveItem after Empty is the one that succeeds.
        right.State = FactoryItems.FactoryState.moveItem;
        Assert.Equal(JellyColor.red, right.Color);
        Assert.Equal(2, Jellies().Length);
        right.State = FactoryItems.FactoryState.Empty;
        right.State = FactoryItems.FactoryState.moveItem;
        Engine.Step(0.05f);
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(true, reported);
        Assert.True(factories[0].gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_MixJellySucceedsWhenTheTwoDraggedJelliesBecomeOne()
    {
        Battle();
        FactoryItems[] factories = Host.TutorialJellyAndFactories();
        new GameObject("Weapons").AddComponent<WeaponsManager>();
        var prefab = Host.TutorialStep<Tutorial_26_MixJelly>();
        Host.TutorialPoint(prefab, "pointFirstJelly", Vector3.zero);
        Host.TutorialPoint(prefab, "pointSecondJelly", new Vector3(2, 0, 0));
        Run(prefab);
        JellyBase[] jellies = Jellies();
        foreach (JellyBase jelly in jellies)
        {
            jelly.State = JellyState.Idle;
        }
        Assert.True(PauseManager.IsPaused);
        jellies[0].State = JellyState.Dragable;
        Assert.False(PauseManager.IsPaused);
        // Destroying the second jelly leaves the two as one, so within 0.2 s the step reports
        // success and restores the factories.
        Object.Destroy(jellies[1].gameObject);
        Engine.Run(0.2f, 0.05f);
        Assert.Equal(true, reported);
        Assert.All(factories, f => Assert.True(f.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_TouchStepPausesAndEndsOnATwoFingerTapThenUnpausesAndOpensTheNextTutor()
    {
        Battle();
        var prefab = Host.TutorialStep<TutorialTochs>();
        Host.Set(prefab, "prefabNextTutor", Engine.CreatePrefab("NextTutor"));
        Run(prefab);
        Assert.True(PauseManager.IsPaused);
        // One finger does nothing; both fingers beginning together end the step, and success comes
        // once the touches clear.
        Engine.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Engine.Step(0.05f);
        Assert.Null(reported);
        Engine.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began });
        Engine.Step(0.05f);
        Engine.SetTouches();
        Engine.Step(0.05f);
        Assert.Equal(true, reported);
        Assert.Null(Object.FindObjectOfType<TutorialTochs>());
        Assert.False(PauseManager.IsPaused);
        // On success the step also instantiates its prefabNextTutor.
        Assert.NotNull(GameObject.Find("NextTutor(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_BuildStepsSucceedOnSelectingAMechanismAndAPlaceWhichBringsBackTheConfirmation()
    {
        Host.Build();
        Host.JellyField();
        // Only TowerStunProjectile is selected, so the workshop offers a single mechanism to
        // click.
        GameDataManager.SelectionTypesMechanisms = new[] { TypeBehaviourMechanism.TowerStunProjectile };
        Host.JellyWorkshop(TypeBehaviourMechanism.TowerStunProjectile);
        try
        {
            BuilderFromResources.MakePrefabByType(UIDialogType.MechanismBuildController);
            Engine.Step(0.02f);
            Run(Host.TutorialStep<Tutorial_11_SelectMechanism>());
            JellyTests.Click(new Vector3(-6, 2.5f, 8));
            Assert.Equal(true, reported);

            GameObject confirm = Object.FindObjectOfType<UIConfirmAction>().gameObject;
            Run(Host.TutorialStep<Tutorial_12_SelectPlace>());
            // The place step hides the confirmation dialog until a place is chosen, then shows it
            // again.
            Assert.False(confirm.activeSelf);
            JellyTests.Click(new Vector3(2.5f, 0, 1.5f));
            Assert.Equal(true, reported);
            Assert.True(confirm.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // Resets the selection whatever the asserts did, so later tests do not see it.
            GameDataManager.SelectionTypesMechanisms = new TypeBehaviourMechanism[0];
        }
    }

    [Fact]
    public void I3_Activator8PointsItsStepAtTheDetailAndKillBoss1PausesUntilCompleted()
    {
        Battle();
        new GameObject("Battle").AddComponent<BattleFunctionalGroups>();
        GameObject detail = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Detail, new Vector3(3, 0, 2));
        // The step is made with a TutorialPointerToTarget and paired with no message content.
        var activator = Host.TutorialActivator<TutorialActivator_8>(8, (Host.TutorialStep<TutorialStep9>(typeof(TutorialPointerToTarget)), null));
        activator.gameObject.SetActive(true);
        activator.Init();
        Engine.Step(0.05f);
        PressStart(Object.FindObjectOfType<UITutorialMessage>());
        // The step is placed on the detail at (3, 0, 2).
        Assert.Equal(detail.transform.position, Object.FindObjectOfType<TutorialStep9>().transform.position);

        PauseManager.IsPaused = false;
        var boss = new GameObject("Tutorial").AddComponent<Tutorial_Kill_Boss_1>();
        Engine.Step(0.05f);
        // The boss tutorial pauses on its first frame and CompleteTutorial unpauses at once.
        Assert.True(PauseManager.IsPaused);
        boss.CompleteTutorial();
        Assert.False(PauseManager.IsPaused);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_ColorEffectTesterDarkensTheSceneThenReverts()
    {
        Battle();
        var image = new GameObject("Image").AddComponent<Image>();
        image.color = Color.white;
        new GameObject("Tester").AddComponent<Tester_ColorEffect>();
        Engine.Step(0.05f);
        Assert.NotEqual(Color.white, image.color);
        // Still darkened at about 4.85 s in total and back to white by about 5.15 s.
        Engine.Run(4.8f, 0.1f);
        Assert.NotEqual(Color.white, image.color);
        Engine.Run(0.3f, 0.1f);
        Assert.Equal(Color.white, image.color);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The battle setup screen with one owned mechanism, as the game opens it.</summary>
    static UIPreparingBattle Setup()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        // TrapStun is owned before the setup scene loads, so the screen lists one mechanism
        // toggle.
        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TrapStun);
        Engine.LoadScene("SetupForBattle");
        Engine.Step(0.05f);
        return Object.FindObjectOfType<UIPreparingBattle>();
    }

    static Button Button(object screen, string name)
    {
        // Reads a private Button field of the screen by its name.
        return (Button)Host.Get(screen, name);
    }

    [Fact]
    public void I3_ToMechShopSucceedsOnTheShopButtonWhilePlayIsLocked()
    {
        UIPreparingBattle screen = Setup();
        Run(Host.TutorialStep<Tutorial_8_ToMechShop>());
        // Play stays locked while this step runs; pressing Shop succeeds, Play unlocks a step
        // later, and the shop scene then loads.
        Assert.False(Button(screen, "buttonPlay").interactable);
        Button(screen, "buttonShop").onClick.Invoke();
        Assert.Equal(true, reported);
        Engine.Step(0.05f);
        Assert.True(Button(screen, "buttonPlay").interactable);
        Assert.True(Engine.Run(() => LevelLoader.isShopUnlocks && !LevelLoader.isChangeActiveScene, 5f, 0.1f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_SelectMechanismOnSetupSucceedsOnTheFirstMechanismThenPlay()
    {
        UIPreparingBattle screen = Setup();
        var prefab = Host.TutorialStep<Tutorial_10_SelectMechanism>();
        Run(prefab);
        // Both Shop and Play start locked.
        Assert.False(Button(screen, "buttonShop").interactable || Button(screen, "buttonPlay").interactable);
        ((Transform)Host.Get(screen, "parentToggles")).GetComponentInChildren<Toggle>().isOn = true;
        Engine.Run(1.1f, 0.05f);
        Assert.True(Button(screen, "buttonPlay").interactable);
        // Play unlocks after the toggle, yet the step reports only when Play is pressed.
        Assert.Null(reported);
        Button(screen, "buttonPlay").onClick.Invoke();
        Assert.Equal(true, reported);
        Assert.True(Engine.Run(() => LevelLoader.isBattleLevel && !LevelLoader.isChangeActiveScene, 5f, 0.1f));
        TypeBehaviourMechanism[] selected = GameDataManager.SelectionTypesMechanisms;
        // The selection is read and reset before it is asserted, so a failing assert cannot leave
        // it set for later tests.
        GameDataManager.SelectionTypesMechanisms = new TypeBehaviourMechanism[0];
        Assert.Equal(new[] { TypeBehaviourMechanism.TrapStun }, selected);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_InfoAboutUpgradeLocksSetupUntilATwoFingerTap()
    {
        UIPreparingBattle screen = Setup();
        Run(Host.TutorialStep<Tutorial_16_InfoAboutUpgrade>());
        Assert.False(Button(screen, "buttonPlay").interactable);
        // A two-finger tap ends the info step, which then unlocks Play and unpauses.
        Engine.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began });
        Engine.Step(0.05f);
        Engine.SetTouches();
        Assert.Equal(true, reported);
        Assert.True(Button(screen, "buttonPlay").interactable);
        Assert.False(PauseManager.IsPaused);
        Assert.Empty(Engine.Exceptions);
    }

    static UIMechanismShop Shop(int candys, params TypeBehaviourMechanism[] owned)
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Engine.Step(0.05f);
        // Candies and owned mechanisms are set from the menu before the shop scene loads and reads
        // them.
        GameDataManager.CountCandys = candys;
        foreach (TypeBehaviourMechanism type in owned)
        {
            GameDataManager.AddAvilableMechanism(type);
        }
        Engine.LoadScene("ShopUnlocks");
        Engine.Step(0.05f);
        return Object.FindObjectOfType<UIMechanismShop>();
    }

    [Fact]
    public void I3_BuyMechanismSucceedsOnBuyingTheFirstMechanismWithTheRestOfTheShopLocked()
    {
        UIMechanismShop shop = Shop(20);
        // Another item is selected before the step starts, so the TrapStun name checked after Run
        // comes from the step's own selection.
        shop.sectionData[0].contentData[2].button.onClick.Invoke();
        Run(Host.TutorialStep<Tutorial_9_BuyMechanism>());
        Assert.False(Button(shop, "button_CloseWindow").interactable);
        Assert.Equal("TrapStun", ((Text)Host.Get(shop, "textNameSelectedContent")).text);
        Button(shop, "buttonBuySelectionContent").onClick.Invoke();
        Assert.Equal(true, reported);
        Assert.Contains(TypeBehaviourMechanism.TrapStun, GameDataManager.GetAvilableMechanism());
        Engine.Step(0.05f);
        Assert.True(Button(shop, "button_CloseWindow").interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_UpgradeMechanismSelectsAnOwnedAffordableMechanismAndSucceedsOnItsUpgrade()
    {
        // Owning TrapCage with 20 candies gives the step an owned, affordable mechanism; the buy
        // button then upgrades it to level 1 instead of buying TrapStun.
        UIMechanismShop shop = Shop(20, TypeBehaviourMechanism.TrapCage);
        Run(Host.TutorialStep<Tutorial_17_UpgradeMechanism>());
        Assert.False(Button(shop, "button_CloseWindow").interactable);
        Button(shop, "buttonBuySelectionContent").onClick.Invoke();
        Assert.Equal(true, reported);
        Assert.Equal((1, false), (GameDataManager.GetPlayerProgress().GetUpgradeMechanism(TypeBehaviourMechanism.TrapCage), GameDataManager.GetAvilableMechanism().Contains(TypeBehaviourMechanism.TrapStun)));
        Engine.Step(0.05f);
        Assert.True(Button(shop, "button_CloseWindow").interactable);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A battle entered from the menu with its HUD, then the energy and the player's input.</summary>
    static UIBattle Hud()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Engine.Step(0.05f);
        // Adds the battle screens to each scene loaded from here on, so the battle started next
        // has a HUD.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Host.BattleScreens();
        LevelLoader.LoadSelectedBattle();
        // Waits up to 5 s for the battle HUD to exist and be enabled.
        Assert.True(Engine.Run(() => UIBattle.i != null && UIBattle.i.enabled, 5f, 0.1f));
        Host.TutorialBattleInput();
        Engine.Step(0.05f);
        return UIBattle.i;
    }

    static void TwoFingers()
    {
        // Both fingers begin together for one step, then the touches clear for another, the tap
        // that ends the touch-driven steps.
        Engine.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began });
        Engine.Step(0.05f);
        Engine.SetTouches();
        Engine.Step(0.05f);
    }

    [Fact]
    public void I3_EnergyBarHidesTheOtherUiAndPlaysTheBarUntilATwoFingerTap()
    {
        UIBattle hud = Hud();
        Image energy = hud.objectsProgressEnergyGroup[0].GetComponent<Image>(), pause = hud.buttonPause.GetComponent<Image>();
        Run(Host.TutorialStep<Tutorial_14_EnergyBar>());
        Engine.Run(1f, 0.05f);
        Assert.True(PauseManager.IsPaused);
        // The step keeps the energy bar and hides and tints the pause button while it pauses and
        // plays the bar.
        Assert.True(energy.enabled && !pause.enabled);
        Assert.NotEqual(Color.white, pause.color);
        Assert.InRange(((ProgressBar3D)Host.Get(EnergyManager.i, "sourceProgress")).Progress, 0.3f, 0.99f);
        TwoFingers();
        Assert.Equal(true, reported);
        Assert.True(pause.enabled);
        Assert.Equal(Color.white, pause.color);
        Assert.False(PauseManager.IsPaused);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_ElectricityOnPcSucceedsOnceALineIsDrawnWithTheHudAndTapOffMeanwhile()
    {
        UIBattle hud = Hud();
        Run(Host.TutorialStep<TutorialStep5_PC>());
        TapWeapon tap = Object.FindObjectOfType<TapWeapon>();
        Assert.False(hud.enabled || tap.enabled);
        // Holding the mouse at x = -2 then x = 2 at z = 9.5 draws a line; one frame at the first
        // point alone does not succeed.
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(-2, 0, 9.5f)), true);
        Engine.Step(0.05f);
        Assert.Null(reported);
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(2, 0, 9.5f)), true);
        Engine.Run(0.1f, 0.05f);
        Assert.Equal(true, reported);
        // Success gives back the HUD and the tap weapon that were off during the step.
        Assert.True(hud.enabled && tap.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The gnomes' location with a candy lying on it, the candy thief and the player's tap weapon and energy.</summary>
    static Candy GnomeField()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.TutorialGnomes();
        // A candy lies at z = 3, away from the step's own candy spawn, so the two can be told
        // apart.
        Candy lying = Host.CandyAt(new Vector3(-3, 0.25f, 3));
        Engine.Step(0.05f);
        return lying;
    }

    static GnomeWithInventory[] Gnomes()
    {
        return Object.FindObjectsOfType<GnomeWithInventory>();
    }

    [Fact]
    public void I3_TapToGnomeFailsWhenTheGnomeTakesTheCandyAndSucceedsWhenTheTappedGnomeDies()
    {
        Candy lying = GnomeField();
        var prefab = Host.TutorialStep<Tutorial_4_TapToGnome>();
        Host.TutorialPoint(prefab, "pointGnomeSpawn", new Vector3(8, 0, 0));
        Host.TutorialPoint(prefab, "pointCandySpawn", new Vector3(0, 0.25f, 0));
        var step = Run(prefab);
        Assert.False(lying.gameObject.activeSelf);
        int failures = 0;
        // Counting failures instead of taking the last result shows that the gnome taking the
        // candy fails the step exactly once.
        step.callBack = success => failures += success ? 0 : 1;
        Assert.True(Engine.Run(() => failures > 0, 8f));
        Engine.Step(0.05f);
        Assert.Equal(1, failures);
        Assert.Empty(Gnomes());
        Assert.True(lying.gameObject.activeSelf);
        // After the failure the gnome is gone and the lying candy is back at z = 3, compared to
        // three decimal places.
        Assert.Equal(3f, lying.transform.position.z, 3);

        // The first step object is removed before a fresh copy runs.
        Object.Destroy(step.gameObject);
        Run(prefab);
        GnomeWithInventory gnome = Gnomes().Single();
        // Pressing and then releasing the mouse just above the gnome taps it, which stuns it.
        Engine.SetMouse(Engine.ScreenPointOf(gnome.transform.position + Vector3.up), true);
        Engine.Step(0.05f);
        Engine.SetMouse(Engine.ScreenPointOf(gnome.transform.position + Vector3.up), false);
        Engine.Step(0.05f);
        Assert.Equal(GnomeState.StartStun, gnome.State);
        // Losing 20 hp kills the stunned gnome, which succeeds the step and leaves a single candy.
        gnome.GetComponent<DamageRecerver>().ApplyChangeHp(-20);
        Assert.Equal(true, reported);
        Engine.Step(0.05f);
        Assert.Single(Object.FindObjectsOfType<Candy>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I3_ElectroToGnomeSucceedsWhenAllItsGnomesDieWithInfiniteEnergyAndNoTapMeanwhile()
    {
        GnomeField();
        var prefab = Host.TutorialStep<Tutorial_5_ElectroToGnome>();
        Host.TutorialPoint(prefab, "pointCandySpawn", new Vector3(0, 0.25f, 0));
        // Two spawn points at x = -8 and x = 8 are parented to the prefab so Instantiate copies
        // them with it.
        Host.Set(prefab, "pointGnomeSpawn", new[] { -8f, 8f }.Select(x =>
        {
            GameObject point = Engine.CreatePrefab("Point");
            point.transform.SetParent(prefab.transform);
            point.transform.position = new Vector3(x, 0, 0);
            return point.transform;
        }).ToArray());
        Run(prefab);
        // While the step runs energy is infinite and the stun weapon is not created.
        Assert.True((bool)Host.Get(EnergyManager.i, "isInfiniteEnergy"));
        Assert.False(WeaponsManager.i.dictCreatedWeapons.ContainsKey(TypeWeaponsOfPlayer.StunWeapon));
        GnomeWithInventory[] gnomes = Gnomes();
        Assert.Equal(2, gnomes.Length);
        gnomes[0].GetComponent<DamageRecerver>().ApplyChangeHp(-20);
        // Killing one of the two gnomes is not enough; the step succeeds only when both are dead,
        // and it then restores normal energy and the stun weapon.
        Assert.Null(reported);
        gnomes[1].GetComponent<DamageRecerver>().ApplyChangeHp(-20);
        Assert.Equal(true, reported);
        Assert.False((bool)Host.Get(EnergyManager.i, "isInfiniteEnergy"));
        Assert.True(WeaponsManager.i.dictCreatedWeapons.ContainsKey(TypeWeaponsOfPlayer.StunWeapon));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I1_OffWeaponTakesThePlayersWeaponsWhileTheTutorialIsOnAndOffPauseUnpausesAtOnce()
    {
        GnomeField();
        PauseManager.IsPaused = true;
        var activator = Host.TutorialActivator<TutorialActivator_5>(5);
        Host.Set(activator, "offWeapon", true);
        Host.Set(activator, "offPause", true);
        activator.gameObject.SetActive(true);
        // offPause unpauses as soon as the activator is active, and offWeapon disables
        // WeaponsManager and clears its weapons.
        Assert.False(PauseManager.IsPaused);
        Assert.False(WeaponsManager.i.enabled);
        Assert.Empty(WeaponsManager.i.dictCreatedWeapons);
        Object.Destroy(activator.gameObject);
        Engine.Step(0.05f);
        Assert.True(WeaponsManager.i.enabled);
        // Destroying the activator enables WeaponsManager again and recreates the stun weapon.
        Assert.NotNull(WeaponsManager.i.dictCreatedWeapons[TypeWeaponsOfPlayer.StunWeapon]);
        Assert.Empty(Engine.Exceptions);
    }
}
