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
        // Host.Build and Host.BattleScenes come before the main menu loads, so that
        // LoadSelectedBattle below has a battle scene to go to.
        Host.Build();
        Host.BattleScenes();
        Engine.LoadScene("MainMenu");
        if (tutorialDone)
        {
            // Set before the battle is chosen: the tests that pass tutorialDone find a
            // BattleControllerOveral, while D1, which does not pass it, finds
            // BattleControllerMinCandy on "Battle".
            GameDataManager.SetFactCompleteBasicTutorial();
        }
        // The handler must be added before LoadSelectedBattle, because the entry event may be
        // raised during any later step of the load.
        bool entered = false;
        Action onEnter = () => entered = true;
        LevelLoader.OnCompleteEnterToLevel += onEnter;
        LevelLoader.indexSelectedLocation = 0;
        LevelLoader.LoadSelectedBattle();
        try
        {
            // Run with a condition gives whether the condition became true within the 5 given; a
            // false result fails the test here, before any battle object is looked up.
            Assert.True(Engine.Run(() => entered, 5f, 0.05f));
        }
        finally
        {
            // Removed even when the assert throws, because the event is static and would otherwise
            // keep this test's closure.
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
        // The registry counts three candies on the location right after entry.
        Assert.Equal(3, ObjectsOfScene.GetCountCandyOnLocation());

        // After this run, progress must lie between 0.2 and 0.5; the next run checks that a pause
        // freezes it.
        Engine.Run(1f, 0.05f);
        float progress = BattleProcessed.i.GetProgressProgressLevel();
        Assert.InRange(progress, 0.2f, 0.5f);
        BattleProcessed.i.isPause = true;
        Engine.Run(1f, 0.05f);
        // Exact equality is intended: while isPause is true, no progress at all may be added, and
        // the AI game design must report paused as well.
        Assert.Equal(progress, BattleProcessed.i.GetProgressProgressLevel());
        Assert.True(AiGameDesign.singleTone.IsPaused);
        BattleProcessed.i.isPause = false;
        Engine.Run(0.5f, 0.05f);
        // After the pause is lifted, progress must grow past the frozen value.
        Assert.True(BattleProcessed.i.GetProgressProgressLevel() > progress);

        var root = new GameObject("Blueprint");
        // The root stays inactive while it is built, so Blueprint's Awake and OnEnable, which
        // Unity defers on inactive objects, run only after the part is in Parts.
        root.SetActive(false);
        root.transform.rotation = Quaternion.Euler(90, 0, 0);
        var part = new Blueprint.PartsConstruction();
        Host.Set(part, "prefab", new GameObject("Part"));
        Host.Set(part, "rotation", Quaternion.Euler(0, 90, 0));
        root.AddComponent<Blueprint>().Parts.Add(part);
        root.SetActive(true);
        // The created part's world rotation must be the root's 90° about x composed with the
        // part's 90° about y, within 0.1 degrees.
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 90, 0), part.createdObj.transform.rotation) < 0.1f);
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
            // After 5.5 no victory may have happened yet, because gnomes are still present.
            Engine.Run(5.5f, 0.05f);
            Assert.Equal(0, victories);
            ObjectInfo[] gnomes = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy);
            Assert.NotEmpty(gnomes);
            foreach (ObjectInfo gnome in gnomes)
            {
                // Destroying every gnome completes the last condition, so the following 0.5 run
                // must give exactly one victory.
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
        // The stored result is written as stars plus one: three stars give 4 here, and the failed
        // tutorial below gives 0 + 1.
        Assert.Equal(3 + 1, GameDataManager.GetPlayerProgress().countStarsResults.Last());
        // A won battle keeps its detail, so the count becomes 1; the failed battle keeps none.
        Assert.Equal(1, GameDataManager.GetCountDetails());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D2_TutorialBattleFailsWhenJellyEndsBelowTwelveCandies()
    {
        EnterBattle();
        Engine.Run(3.5f, 0.05f);
        // By 3.5 the tutorial spawner has spawned twice, and the battle has already ended as
        // failed and paused.
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<SpawnerOfCurves>().currentCountSpawns);
        Assert.True(PauseManager.IsPaused);
        // The window found through its base UIBattleComplete must be the failure window, not the
        // victory one.
        Assert.IsType<UIWindowFailed>(UnityEngine.Object.FindObjectOfType<UIBattleComplete>());
        Assert.Equal(0 + 1, GameDataManager.GetPlayerProgress().countStarsResults.Last());
        Assert.Equal(0, GameDataManager.GetCountDetails());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D3_WaveDirectorSendsGnomesOfTheActiveMissionAtSpawnPointsUntilProgressIsFull()
    {
        EnterBattle(tutorialDone: true);
        bool max = false;
        // The flag records whether the wave director's progress reached its maximum.
        BattleProcessed.i.processWorkGM.Progress.OnProgressMax += () => max = true;
        Engine.Run(1.3f, 0.05f);
        // No gnome is sent in the first 1.3.
        Assert.Empty(ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy));

        Engine.Run(1.2f, 0.05f);
        ObjectInfo[] gnomes = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy);
        // By 2.5 in total, two gnomes are present, both of the simple normal behaviour.
        Assert.Equal(2, gnomes.Length);
        Assert.All(gnomes, g => Assert.Equal(TypeBehaviourGnomes.Gnome_Simple_Normal, g.typeBehaviour));
        // A fresh PointsVector3 instance gives the expected spawn points, because CreateInstance
        // runs its field initialisers.
        var points = ScriptableObject.CreateInstance<PointsVector3>().Points;
        // Assert.Contains uses Vector3.Equals, which compares each component exactly, so every
        // gnome must stand exactly on a point and not merely near one.
        Assert.All(gnomes, g => Assert.Contains(g.obj.transform.position, points));
        Assert.False(max);

        Engine.Run(3f, 0.05f);
        Assert.True(max);
        // By 5.5 in total, progress is exactly 1 and the gnome count is still two, so no gnome is
        // sent once progress is full.
        Assert.Equal(1f, BattleProcessed.i.GetProgressProgressLevel());
        Assert.Equal(2, ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy).Length);
        Assert.Empty(Engine.Exceptions);
    }

    static Vector3[] GnomesAt()
    {
        // The world positions of every gnome enemy that the ObjectsOfScene registry knows about.
        return ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy).Select(g => g.obj.transform.position).ToArray();
    }

    static void SceneWithRegistry()
    {
        Host.Build();
        Host.BattleScenes();
        Engine.LoadScene("MainMenu");
        // The registry is added by hand because no battle is loaded; GnomesAt reads spawned gnomes
        // through it.
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();
    }

    [Fact]
    public void D4_DefaultSpawnSystemSendsItsWaveFromItsPointAfterTheStartDelay()
    {
        SceneWithRegistry();
        DefaultModeSpawnSystem system = Host.SpawnSystem();
        // -1 marks that no wave has been reported yet.
        int passed = -1;
        system.onWavePassed += index => passed = index;
        Engine.Run(0.9f, 0.05f);
        Assert.Empty(GnomesAt());
        Engine.Run(1.5f, 0.05f);
        // Nothing by 0.9, but by 2.4 in total all three gnomes of the wave stand at the system's
        // point (2, 0, 0).
        Assert.Equal(3, GnomesAt().Length);
        Assert.All(GnomesAt(), p => Assert.Equal(new Vector3(2, 0, 0), p));
        Assert.False(system.isCompleteSpawns);
        Engine.Run(1f, 0.05f);
        // After 3.4 in total, wave 0 is reported as passed and the system as complete; the tuple
        // compares both values in one assert.
        Assert.Equal((0, true), (passed, system.isCompleteSpawns));
        var element = new SpawnElement { prefab = new GameObject("Spawned") };
        element.Point = new GameObject("First").AddComponent<Position>().transform;
        // Point is set twice, first to a transform with a Position component and then to a plain
        // one; Spawn must use the last one, moved to (4, 0, 0).
        element.Point = new GameObject("Second").transform;
        element.Point.position = new Vector3(4, 0, 0);
        Assert.Equal(new Vector3(4, 0, 0), element.Spawn().transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D4_WaveGroupsRunTheirWavesOneAfterAnotherOrSideBySideToFullProgress()
    {
        SceneWithRegistry();
        WaveBase[] groups = Host.WaveGroups();
        bool[] complete = new bool[2];
        groups[0].OnProgressMax += () => complete[0] = true;
        groups[1].OnProgressMax += () => complete[1] = true;
        Engine.Run(1.2f, 0.05f);
        // The == operator here compares within a squared distance of 1e-10, unlike the exact
        // Contains on the next lines.
        Assert.Equal(2, GnomesAt().Count(p => p == new Vector3(5, 0, 0)));
        // At 1.2, the two gnomes at (5, 0, 0) are out but none of those at (6, 0, 0), so those
        // waves wait for the earlier ones, while gnomes also come out at the central door and the
        // left hole.
        Assert.Equal(0, GnomesAt().Count(p => p == new Vector3(6, 0, 0)));
        Assert.Single(GnomesAt(), p => p == OutdoorPointsSpawn.dictPoints[TypePointSpawnOutdoors.CentralDoor]);
        Assert.Contains(OutdoorPointsSpawn.dictPoints[TypePointSpawnOutdoors.LeftHole], GnomesAt());

        Engine.Run(3f, 0.05f);
        // By 4.2 in total, the waiting waves have sent both gnomes to (6, 0, 0), and both groups
        // report full progress.
        Assert.Equal(2, GnomesAt().Count(p => p == new Vector3(6, 0, 0)));
        Assert.Equal(new[] { true, true }, complete);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D5_LineSpendsEnergyToLowThenRestsRegainsToNormalAndInfiniteModeKeepsMaximum()
    {
        EnterBattle(tutorialDone: true);
        EnergyManager energy = EnergyManager.i;
        Host.Set(energy, "energyRegeneration", 100f);
        // Host.Set writes the named field, giving a regeneration of 100 and a low threshold of
        // 300.
        Host.Set(energy, "minEnergy", 300);
        int low = 0, normal = 0, maximum = 0;
        Action onLow = () => low++, onNormal = () => normal++, onMax = () => maximum++;
        EnergyManager.OnEnergyLow += onLow;
        EnergyManager.OnEnergyNormal += onNormal;
        EnergyManager.OnEnergyMaximum += onMax;
        try
        {
            SpendingEnergyFromLine line = Host.ElectricLine(10, 1000);
            Engine.Run(0.5f, 0.05f);
            // Within 0.5 the line drives energy low once, with no return to normal yet, and both
            // the line and the manager are switched off.
            Assert.Equal((1, 0), (low, normal));
            Assert.False(line.enabled);
            Assert.False(energy.enabled);
            float rested = energy.energy;
            Engine.Run(2.5f, 0.05f);
            // While both are switched off, energy must not change over the next 2.5.
            Assert.Equal(rested, energy.energy);

            Host.Set(energy, "energyRegeneration", 0f);
            // With regeneration at 0, energy is held at 300 for a second; restoring 100 then must
            // give a second low event and the first normal one, as checked below.
            energy.energy = 300f;
            Engine.Run(1f, 0.05f);
            Host.Set(energy, "energyRegeneration", 100f);
            Engine.Run(0.5f, 0.05f);
            Assert.Equal((2, 1), (low, normal));

            UnityEngine.Object.Destroy(line.gameObject);
            energy.EnableInfiniteEnergy();
            Engine.Run(3.5f, 0.05f);
            // Without the line and with infinite energy, the coefficient reaches exactly 1 within
            // 3.5, and the maximum event is raised once.
            Assert.Equal(1f, energy.coeffEnergy);
            Assert.Equal(1, maximum);
        }
        finally
        {
            EnergyManager.OnEnergyLow -= onLow;
            EnergyManager.OnEnergyNormal -= onNormal;
            EnergyManager.OnEnergyMaximum -= onMax;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D6_ScoreAddsRageThatRaisesComboLevelsAndDecays()
    {
        EnterBattle(tutorialDone: true);
        var levels = new System.Collections.Generic.List<int>();
        // The method group records every combo level that the static event reports, in order.
        Action<int> onLevel = levels.Add;
        ComboManager.OnChangeLevelComboEvent += onLevel;
        try
        {
            var score = new GameObject("Score").AddComponent<SomeAction.AddScore>();
            Host.Set(score, "rage", 50f);
            score.Excute();
            // A single action carrying rage 50 takes the combo straight to level 3; after 5 it has
            // decayed to level 2.
            Assert.Equal(3, ComboManager.i.LevelCombo);
            Engine.Run(5f, 0.05f);
            Assert.Equal(2, ComboManager.i.LevelCombo);
            score.Excute();
            score.Excute();
            score.Excute();
            Assert.Equal(5, ComboManager.i.LevelCombo);
            // Three more actions take the combo to level 5 with a full rage coefficient of 1.
            Assert.Equal(1f, ComboManager.i.coeffCurrentRage);
        }
        finally
        {
            ComboManager.OnChangeLevelComboEvent -= onLevel;
        }
        // Only four events arrive, 3, 2, 4 and 5: the three calls in a row report just 4 and 5.
        Assert.Equal(new[] { 3, 2, 4, 5 }, levels);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A finger on the device (Android): its touch, and the mouse Unity simulates from it.</summary>
    static void Finger(Vector3 world, TouchPhase phase, float shift = 0)
    {
        // shift is added to the screen x, so a Moved call with shift 10 drags the finger sideways
        // from the object.
        Vector3 point = Engine.ScreenPointOf(world) + new Vector3(shift, 0, 0);
        Engine.SetTouches(new Touch { position = point, phase = phase });
        // The simulated mouse button is held for every phase except Ended, as Unity does when it
        // simulates the mouse from a touch.
        Engine.SetMouse(point, phase != TouchPhase.Ended);
        // One step lets the game read this touch before the touches are changed again.
        Engine.Step(0.05f);
        if (phase == TouchPhase.Ended)
        {
            // Touches are cleared after the Ended step so that the lifted finger is not seen again
            // in later steps.
            Engine.SetTouches();
        }
    }

    static void Tap(Vector3 world)
    {
        Finger(world, TouchPhase.Began);
        // A tap is two steps: one touch that begins and one that ends at the same point.
        Finger(world, TouchPhase.Ended);
    }

    [Fact]
    public void D7_WeaponsPerFlagsTapStunsAGnomeUnlessPausedOrSwitchedOffAndADragPullsIt()
    {
        EnterBattle(tutorialDone: true);
        WeaponsManager weapons = WeaponsManager.i;
        // The keys are sorted so that the check does not depend on dictionary order.
        Assert.Equal(new[] { TypeWeaponsOfPlayer.StunWeapon, TypeWeaponsOfPlayer.DragWeapon }, weapons.dictCreatedWeapons.Keys.OrderBy(k => k));
        GameObject gnome = UnityEngine.Object.Instantiate(Host.Gnome(TypeBehaviourGnomes.Gnome_Simple_Normal), new Vector3(0, 0, 0), Quaternion.identity);
        int stuns = 0;
        Action onStun = () => stuns++;
        // Read again at every use, because EnableSomeWeapons creates new weapon objects whose stun
        // source needs its own handler.
        Func<SourceImpactStun> stun = () => weapons.dictCreatedWeapons[TypeWeaponsOfPlayer.StunWeapon].GetComponent<SourceImpactStun>();
        stun().OnApplyImpact += onStun;
        // One step before the first tap lets the new gnome and the weapons settle.
        Engine.Step(0.05f);

        Tap(gnome.transform.position);
        Assert.Equal(1, stuns);
        // The tap is counted among taps in a period of 5 and leaves an FxGroup effect.
        Assert.Equal(1, TapWeapon.GetCountTapByPeriod(5));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<FxGroup>());

        PauseManager.IsPaused = true;
        // A tap while paused must not stun.
        Tap(gnome.transform.position);
        PauseManager.IsPaused = false;
        weapons.DisableSomeWeapons(TypeWeaponsOfPlayer.StunWeapon);
        weapons.DisableSomeWeapons(TypeWeaponsOfPlayer.DragWeapon);
        Assert.False(weapons.dictCreatedWeapons.ContainsKey(TypeWeaponsOfPlayer.StunWeapon));
        // With both weapons switched off, they are gone from the dictionary, and this tap must not
        // stun either, so stuns stays 1.
        Tap(gnome.transform.position);
        Assert.Equal(1, stuns);
        weapons.EnableSomeWeapons();
        Assert.Equal(2, weapons.dictCreatedWeapons.Count);
        // The recreated stun weapon needs the handler added again.
        stun().OnApplyImpact += onStun;
        Engine.Run(1f, 0.05f);

        Finger(gnome.transform.position, TouchPhase.Began);
        Finger(gnome.transform.position, TouchPhase.Moved, 10);
        SpringJoint spring = UnityEngine.Object.FindObjectOfType<SpringJoint>();
        // A press followed by a move of 10 hooks a SpringJoint to the gnome's rigidbody.
        Assert.Same(gnome.GetComponent<Rigidbody>(), spring.connectedBody);
        Finger(gnome.transform.position, TouchPhase.Ended, 10);
        Engine.Step(0.05f);
        // After the finger is lifted and one more step runs, the spring lets the gnome go.
        Assert.Null(spring.connectedBody);
        // The drag's press also stuns, which takes stuns from 1 to 2.
        Assert.Equal(2, stuns);

        Host.Set(new GameObject("Tutorial").AddComponent<OverrideMaskRayCast>(), "mask", (LayerMask)4);
        Engine.Step(0.05f);
        // After one step, the override's mask value 4 is on the main camera's physics raycaster.
        Assert.Equal(4, (int)Camera.main.GetComponent<UnityEngine.EventSystems.PhysicsRaycaster>().eventMask);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D7_TapBotStunsTheNearestGnomeInItsSightOnceASecond()
    {
        EnterBattle(tutorialDone: true);
        UnityEngine.Object.Instantiate(Host.Gnome(TypeBehaviourGnomes.Gnome_Simple_Normal), new Vector3(0, 0, 0), Quaternion.identity);
        UnityEngine.Object.Instantiate(Host.Gnome(TypeBehaviourGnomes.Gnome_Simple_Normal), new Vector3(0, 0, 8), Quaternion.identity);
        // The bot at z = 3 sees gnomes at z = 0 (distance 3) and z = 8 (distance 5), so the
        // nearest is the one at the origin.
        AI_player_tap bot = Host.BotTap(new Vector3(0, 0, 3));
        var targets = new System.Collections.Generic.List<GameObject>();
        var source = bot.GetComponent<SourceImpactStun>();
        // Each impact records the first of its targets, read from the source's Targets field.
        source.OnApplyImpact += () => targets.Add(((TargetInfo[])Host.Get(source, "Targets"))[0].target);
        var lightning = new GameObject("AI_player");
        // The lightning object stays inactive until every field is set, so its components start
        // with the configured path, search and timer.
        lightning.SetActive(false);
        lightning.transform.position = new Vector3(0, 0, -3);
        var path = lightning.AddComponent<PathFromTransforms>();
        Host.Set(path, "points", new[] { new GameObject("End").transform });
        var search = lightning.AddComponent<SearchTargets.SearchByTag>();
        Host.Set(search, "tags", new[] { TypeTags.Enemy });
        // Tag search alone, with the out-of-location filter switched off, so both gnomes count as
        // targets.
        Host.Set(search, "filterByOutLocation", false);
        AI_player ai = lightning.AddComponent<AI_player>();
        Host.Set(ai, "sourcePathElectro", path);
        Host.Set(ai, "strategySearchTargets", search);
        var timer = new TimeInitiatorAction();
        Host.Set(timer, "isCallActionOnStart", true);
        Host.Set(ai, "timeInitiatorRetentionEffect", timer);
        lightning.SetActive(true);
        Assert.Equal(new Vector3(-1.5f, 1, -1.5f), path.PointsPath[0]);
        Engine.Run(2.1f, 0.05f);
        // The first path point is (-1.5, 1, -1.5) at activation and is the same after 2.1.
        Assert.Equal(new Vector3(-1.5f, 1, -1.5f), path.PointsPath[0]);
        Assert.Equal(2, targets.Count);
        // Two stuns in 2.1, both on the gnome at the origin and never on the farther one.
        Assert.All(targets, t => Assert.Equal(Vector3.zero, t.transform.position));
        Assert.Empty(Engine.Exceptions);
    }
}
