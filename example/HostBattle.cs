// The host's part for the battle: what a battle scene holds and the prefabs its options and builders load,
// built in code from the game's own classes. No game logic lives here.
using System.Collections.Generic;
using Impacts;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static partial class Host
{
    /// <summary>Battle scenes (build index 1..6) get their objects when loaded; the battle's prefabs go to Resources.</summary>
    public static void BattleScenes()
    {
        BattlePrefabs();
        // Every call subscribes one more handler and none is removed, so a second call would build
        // the battle objects twice on each scene load.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // Only build indices 1 through 6 count as battle scenes; index 0 and anything above 6
            // get nothing from this handler.
            if (scene.buildIndex >= 1 && scene.buildIndex <= 6)
            {
                BattleObjects();
            }
        };
    }

    /// <summary>The objects of a battle scene: input, registry, battle managers, player, location built by the "SceneBuilder".</summary>
    static void BattleObjects()
    {
        // Gathers every BattleOptions the balance can reach: the default, each tutorial, each
        // player level and each location. The same object may show up more than once, but the
        // prefabGM check in BattleOptionsOfScene fills it only once.
        BalanceOptions balance = GameDataManager.GetBalanceOptions();
        var all = new List<BattleOptions> { balance.defautBalanceOfBattle };
        all.AddRange(balance.balancesOfTutorial);
        foreach (PlayerLevel level in balance.playerLevels)
        {
            all.Add(level.balanceOfBattle);
        }
        foreach (LocationOptions location in balance.locations)
        {
            all.Add(location.battleOptions);
        }
        all.ForEach(BattleOptionsOfScene);

        // The camera sits 10 up and 20 back from the origin and faces it, so the items placed
        // around the origin by BattlePrefabs are in view.
        Camera.main.transform.position = new Vector3(0, 10, -20);
        Camera.main.transform.LookAt(Vector3.zero);
        // The PhysicsRaycaster on the main camera and the EventSystem let Unity's pointer events
        // reach 3D colliders, such as the gnomes' box colliders and the candies' sphere colliders.
        Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();

        var battle = new GameObject("Battle");
        battle.AddComponent<BattleProcessed>();
        battle.AddComponent<BattleScriptsInstance>();

        var player = new GameObject("Player");
        // The player stays inactive while its managers are added and their fields filled. Unity
        // runs their Awake and OnEnable only at SetActive(true), when the bars are already
        // assigned.
        player.SetActive(false);
        WeaponsManager weapons = player.AddComponent<WeaponsManager>();
        Set(weapons, "Stun", true);
        Set(weapons, "Dragable", true);
        // EnergyManager's bar is handed in through Set by field name, while ComboManager takes its
        // bar through a public field.
        Set(player.AddComponent<EnergyManager>(), "sourceProgress", Bar("EnergyBar"));
        player.AddComponent<ComboManager>().sourceIProgress = Bar("RageBar");
        player.SetActive(true);

        // The builder object carries the "SceneBuilder" tag and one blueprint part naming
        // "Location/Items", the items prefab BattlePrefabs registers. The one-element
        // cashedNeededActivate array matches that single part, and the object stays inactive until
        // both are set.
        var builder = new GameObject("SceneBuilder");
        builder.tag = "SceneBuilder";
        builder.SetActive(false);
        var blueprint = builder.AddComponent<BlueprintWaitInstance>();
        var part = new Blueprint.PartsConstruction();
        Set(part, "pathToPrefab", "Location/Items");
        blueprint.Parts.Add(part);
        Set(blueprint, "cashedNeededActivate", new[] { true });
        builder.SetActive(true);
    }

    /// <summary>
    /// Builds a ProgressBar3D whose "Value" and "Max" transforms are fresh root objects, not
    /// children of the bar. The bar is kept inactive while they are assigned, for the same reason
    /// as the player.
    /// </summary>
    static ProgressBar3D Bar(string name)
    {
        var bar = new GameObject(name);
        bar.SetActive(false);
        ProgressBar3D progress = bar.AddComponent<ProgressBar3D>();
        Set(progress, "objectProgress", new GameObject("Value").transform);
        Set(progress, "maxPoint", new GameObject("Max").transform);
        bar.SetActive(true);
        return progress;
    }

    /// <summary>A battle's waves, game master, jelly spawner, colours and star thresholds (1, 2, 3 candies).</summary>
    static void BattleOptionsOfScene(BattleOptions battle)
    {
        // An options object that already has a game master prefab is left unchanged, so repeated
        // entries and options filled on an earlier scene load don't get a second set of prefabs.
        if (battle.prefabGM != null)
        {
            return;
        }
        // One wave whose curve holds 1 from time 0 to 1, with delay 1 and time 4. It has a single
        // manual attack of simple gnomes that waits 0.5 and stays active for 100.
        var wave = new WaveAttack { curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)), deley = 1, time = 4 };
        Set(wave, "manuallyAttacks", new[] { new ManuallyAttackMode { type = TypeMissionOfGnome.Simple, timeWaiting = 0.5f, timeActive = 100 } });
        battle.waves = new[] { wave };
        battle.availableGnomes = new[] { TypeBehaviourGnomes.Gnome_Simple_Normal };
        // otherPrefabs becomes an empty array rather than staying unset.
        battle.otherPrefabs = new GameObject[0];

        // The game master's AI design knows two gnome kinds: the same two whose prefabs
        // BattlePrefabs registers. Its mechanisms come from this battle's own options, and its
        // points are an empty PointsVector3.
        GameObject gm = Engine.CreatePrefab("GameMaster");
        AiGameDesign design = gm.AddComponent<AiGameDesign>();
        var gnomes = ScriptableObject.CreateInstance<BalanceGnomesOptions>();
        gnomes.gnomes = new[]
        {
            new BalanceGnome(TypeBehaviourGnomes.Gnome_Simple_Normal) { typeMissionGnomes = TypeMissionOfGnome.Simple },
            new BalanceGnome(TypeBehaviourGnomes.Gnome_Invisable_Painter) { typeMissionGnomes = TypeMissionOfGnome.MoreGnomes }
        };
        Set(design, "balanceGnomes", gnomes);
        Set(design, "balanceMechanisms", battle.mechanismsOptions);
        Set(design, "points", ScriptableObject.CreateInstance<PointsVector3>());
        // prefabGM is set here, after the design is filled. From now on the check at the top of
        // this method treats this options object as done.
        battle.prefabGM = gm;

        // The jelly spawner counts in game time and has one element. That element spawns a "Jelly"
        // prefab at a "Point" child of the spawner, with a curve holding 1 from time 0 to 3.
        GameObject spawner = Engine.CreatePrefab("SpawnerJelly");
        SpawnerOfCurves curves = spawner.AddComponent<SpawnerOfCurves>();
        Set(curves, "typeTime", TypeTime.GameTime);
        GameObject point = Engine.CreatePrefab("Point");
        point.transform.SetParent(spawner.transform);
        var element = new SpawnElement("jelly") { prefab = Engine.CreatePrefab("Jelly"), curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(3, 1)) };
        element.Point = point.transform;
        curves.waves = new List<SpawnElement> { element };
        battle.prefabSpawnerJelly = spawner;

        var colors = ScriptableObject.CreateInstance<JellyColorsOptions>();
        // Red is the only colour offered, both for jellies and for the factory.
        colors.availableColorsJelly = new[] { JellyColor.red };
        colors.availableColorsFactory = new[] { JellyColor.red };
        Set(battle, "jellyColors", colors);
        // Each star is a new StarOptions with only neededCandys set: 1, 2 and 3. These match the
        // three candies BattlePrefabs places in the items prefab.
        var award = ScriptableObject.CreateInstance<AwardOptions>();
        award._1_Star = new StarOptions { neededCandys = 1 };
        award._2_Star = new StarOptions { neededCandys = 2 };
        award._3_Star = new StarOptions { neededCandys = 3 };
        Set(battle, "award", award);
    }

    /// <summary>Prefabs the battle loads from Resources: gnomes, items of the location, weapons, FX, result windows.</summary>
    static void BattlePrefabs()
    {
        // Each gnome prefab is registered under "TypeBehaviourGnomes/" plus its enum name, for
        // example "TypeBehaviourGnomes/Gnome_Simple_Normal".
        foreach (TypeBehaviourGnomes type in new[] { TypeBehaviourGnomes.Gnome_Simple_Normal, TypeBehaviourGnomes.Gnome_Invisable_Painter })
        {
            Engine.AddResource("TypeBehaviourGnomes/" + type, Gnome(type));
        }

        GameObject items = Engine.CreatePrefab("Items");
        // i runs 0 to 2, so the three candies lie at x = -1, 0 and 1, height 0.26, z = 2. The one
        // detail lies apart at (-6, 0, 6).
        for (int i = 0; i < 3; i++)
        {
            Item(items, TypeBehaviourItem.Candy, new Vector3(i - 1, 0.26f, 2));
        }
        Item(items, TypeBehaviourItem.Detail, new Vector3(-6, 0, 6));
        Engine.AddResource("Location/Items", items);

        GameObject tap = Engine.CreatePrefab("StunWeapon");
        tap.AddComponent<SourceImpactStun>();
        // (LayerMask)1 has only bit 0 set, which is Unity's Default layer; the tap, drag and throw
        // weapons all use this mask.
        Set(tap.AddComponent<TapWeapon>(), "mask", (LayerMask)1);
        Engine.AddResource("TypeWeaponsOfPlayer/StunWeapon", tap);

        GameObject drag = Engine.CreatePrefab("DragWeapon");
        DragWeapon dragger = drag.AddComponent<DragWeapon>();
        Set(dragger, "mask", (LayerMask)1);
        Set(dragger, "minDeltaDragPercent", 0.3f);
        Engine.AddResource("TypeWeaponsOfPlayer/DragWeapon", drag);

        GameObject throwing = Engine.CreatePrefab("ThrowEnemyWeapon");
        DragWeapon2 thrower = throwing.AddComponent<DragWeapon2>();
        Set(thrower, "mask", (LayerMask)1);
        Set(thrower, "minDeltaDragPercent", 0.3f);
        // The thrower's impact source sits on the same prefab as the DragWeapon2 that uses it.
        Set(thrower, "sourceImpacts", throwing.AddComponent<SourceImpactsToRagdool>());
        Engine.AddResource("TypeWeaponsOfPlayer/ThrowEnemyWeapon", throwing);

        GameObject fx = Engine.CreatePrefab("ShokWaveAtStun");
        FxGroup group = fx.AddComponent<FxGroup>();
        // The FX group has one particle system on its own object and an empty animator array
        // rather than none.
        Set(group, "fx", new[] { fx.AddComponent<ParticleSystem>() });
        Set(group, "animators", new Animator[0]);
        Engine.AddResource("TypeParticleSystem/ShokWaveAtStun", fx);

        Engine.AddResource("UIDialogType/UIBattle", Dialog<UIWindowDialog>("UIBattle"));
        Engine.AddResource("UIDialogType/UIWindiwFailed", Dialog<UIWindowFailed>("UIWindiwFailed"));
    }

    /// <summary>A gnome as the battle sees it: a collider tagged "Enemy", its impact receiver and its registry entry.</summary>
    public static GameObject Gnome(TypeBehaviourGnomes type)
    {
        // The prefab is named after the enum value and tagged "Enemy". Its rigidbody is kinematic,
        // so forces and gravity never move it, but its collider can still be hit.
        GameObject gnome = Engine.CreatePrefab(type.ToString());
        gnome.tag = "Enemy";
        gnome.AddComponent<BoxCollider>();
        gnome.AddComponent<Rigidbody>().isKinematic = true;
        gnome.AddComponent<ImpactReceived>();
        Set(gnome.AddComponent<RegistryEnemy>(), "type", type);
        return gnome;
    }

    static void Item(GameObject parent, TypeBehaviourItem type, Vector3 position)
    {
        // The position is set after parenting, and transform.position is in world space, so the
        // given vector is the item's world position inside the prefab.
        GameObject item = Engine.CreatePrefab(type.ToString());
        item.transform.SetParent(parent.transform);
        item.transform.position = position;
        item.AddComponent<Rigidbody>().isKinematic = true;
        // A detail gets no collider here; every other type is treated as a candy and gets a sphere
        // collider of radius 0.25.
        if (type == TypeBehaviourItem.Detail)
        {
            item.AddComponent<Detail>();
        }
        else
        {
            item.AddComponent<SphereCollider>().radius = 0.25f;
            item.AddComponent<Candy>();
        }
        Set(item.AddComponent<RegistryItem>(), "type", type);
    }

    /// <summary>A spawn system as the editor sets it up (its Reset): two points, one wave sending three simple gnomes from the first point.</summary>
    public static DefaultModeSpawnSystem SpawnSystem()
    {
        // The object stays inactive through setup. Setup runs once after the wave is created and
        // again after the first spawn is edited, with ReCalculateSizeArray in between.
        var go = new GameObject("SpawnSystem");
        go.SetActive(false);
        var system = go.AddComponent<DefaultModeSpawnSystem>();
        Set(system, "prefabs", new[] { Gnome(TypeBehaviourGnomes.Gnome_Simple_Normal) });
        system.points = new[] { Point(go, new Vector3(2, 0, 0)), Point(go, new Vector3(-2, 0, 0)) };
        system.timeStartDelay = 0.5f;
        // The wave is created with the count of points, which is two here.
        system.waves = new[] { new WaveForScene(system.points.Length) };
        system.Setup();
        system.ReCalculateSizeArray();
        WaveForPoint wave = system.waves[0].activeSpawns[0];
        // Only the first active spawn is edited. Index 0 of availableMonsters picks the first and
        // only prefab, the simple gnome, and that spawn sends three of them.
        wave.availableMonsters[0] = true;
        wave.countMonsters = 3;
        wave.deleyStart = 0.5f;
        wave.timeWave = 1.5f;
        wave.deleyEnd = 0.5f;
        system.Setup();
        go.SetActive(true);
        return system;
    }

    static Transform Point(GameObject parent, Vector3 position)
    {
        // The point becomes a child of the parent, but its position is given in world space.
        var point = new GameObject("Point");
        point.transform.SetParent(parent.transform);
        point.transform.position = position;
        return point.transform;
    }

    /// <summary>Groups of waves: one after another (custom at (5,0,0), chain at (6,0,0)) and side by side (outdoors, outdoors by curve).</summary>
    public static WaveBase[] WaveGroups()
    {
        WaveCustom custom = WavePrefab<WaveCustom>(new Vector3(5, 0, 0));
        Set(custom, "elements", new[]
        {
            new ElementSpawn { enemy = TypeBehaviourGnomes.Gnome_Simple_Normal, deleyLate = 0.5f },
            new ElementSpawn { enemy = TypeBehaviourGnomes.Gnome_Invisable_Painter, deleyLate = 0.5f }
        });
        // The chain wave allows only simple gnomes, with a count of 2 and a timeProgrammSpawn of
        // 1.
        WavePointChain chain = WavePrefab<WavePointChain>(new Vector3(6, 0, 0));
        chain.availableMonsters = new[] { TypeBehaviourGnomes.Gnome_Simple_Normal };
        chain.countMonsters = 2;
        chain.timeProgrammSpawn = 1;
        WaveOutdoors outdoors = WavePrefab<WaveOutdoors>(Vector3.zero);
        Set(outdoors, "_elements", new[] { new ElementSpawnPoint { enemy = TypeBehaviourGnomes.Gnome_Simple_Normal, point = TypePointSpawnOutdoors.CentralDoor, deleyLate = 0.5f } });
        WaveOutdoorsCurve curve = WavePrefab<WaveOutdoorsCurve>(Vector3.zero);
        Set(curve, "waves", new[]
        {
            new WaveOutdoorsCurve.ElementSpawnCurve { enemy = TypeBehaviourGnomes.Gnome_Simple_Normal, point = TypePointSpawnOutdoors.LeftHole, curve = new AnimationCurve(new Keyframe(0, 2), new Keyframe(1, 2)) }
        });
        // The waves are passed in the order they are listed, which is the order of the group's
        // wavesPrefab: custom before chain, outdoors before curve.
        return new WaveBase[] { Group<WaveGroupSuccessively>(custom, chain), Group<WaveGroupParallel>(outdoors, curve) };
    }

    static T WavePrefab<T>(Vector3 position) where T : WaveForPointBase
    {
        // The prefab is named after the wave's type, for example "WaveCustom". playOnStart is
        // switched off on every wave, and both delays are 0.2.
        GameObject prefab = Engine.CreatePrefab(typeof(T).Name);
        prefab.transform.position = position;
        T wave = prefab.AddComponent<T>();
        wave.playOnStart = false;
        wave.deleyStart = 0.2f;
        wave.deleyEnd = 0.2f;
        return wave;
    }

    static T Group<T>(params WaveBase[] waves) where T : WaveGroup
    {
        // The group stays inactive while its waves and its 0.2 start delay are set.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T group = go.AddComponent<T>();
        group.wavesPrefab = waves;
        Set(group, "timeStartDelay", 0.2f);
        go.SetActive(true);
        return group;
    }

    /// <summary>An electric line of the given length spending energy per metre, switched off by low energy.</summary>
    public static SpendingEnergyFromLine ElectricLine(float length, float energyPerMetre)
    {
        var go = new GameObject("ElectricLine");
        go.SetActive(false);
        PathFromTransforms path = go.AddComponent<PathFromTransforms>();
        // The path's two points lie on the x axis at 0 and at length, as children of the line
        // object.
        Set(path, "points", new[] { Point(go, Vector3.zero), Point(go, new Vector3(length, 0, 0)) });
        SpendingEnergyFromLine spending = go.AddComponent<SpendingEnergyFromLine>();
        Set(spending, "sourcePath", path);
        Set(spending, "EPSFOM", energyPerMetre);
        // DisableFromLowMana points at the spending component on the same object.
        Set(go.AddComponent<DisableFromLowMana>(), "targetComponent", spending);
        go.SetActive(true);
        return spending;
    }

    /// <summary>The tapping bot: once a second it stuns the nearest gnome within 4 metres in its sight.</summary>
    public static AI_player_tap BotTap(Vector3 position)
    {
        var go = new GameObject("AI_player_tap");
        go.SetActive(false);
        go.transform.position = position;
        AI_player_tap bot = go.AddComponent<AI_player_tap>();
        // The bot's timer counts game time, and its stun source is added to the bot's own object.
        var timer = new TimeInitiatorAction();
        Set(timer, "typeTime", TypeTime.GameTime);
        Set(bot, "timeInitiatorAction", timer);
        Set(bot, "sourceImpact", go.AddComponent<SourceImpactStun>());
        go.SetActive(true);
        return bot;
    }
}
