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
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex >= 1 && scene.buildIndex <= 6)
            {
                BattleObjects();
            }
        };
    }

    /// <summary>The objects of a battle scene: input, registry, battle managers, player, location built by the "SceneBuilder".</summary>
    static void BattleObjects()
    {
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

        Camera.main.transform.position = new Vector3(0, 10, -20);
        Camera.main.transform.LookAt(Vector3.zero);
        Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();

        var battle = new GameObject("Battle");
        battle.AddComponent<BattleProcessed>();
        battle.AddComponent<BattleScriptsInstance>();

        var player = new GameObject("Player");
        player.SetActive(false);
        WeaponsManager weapons = player.AddComponent<WeaponsManager>();
        Set(weapons, "Stun", true);
        Set(weapons, "ThrowEnemy", true);
        Set(weapons, "Dragable", true);
        Set(player.AddComponent<EnergyManager>(), "sourceProgress", Bar("EnergyBar"));
        player.AddComponent<ComboManager>().sourceIProgress = Bar("RageBar");
        player.SetActive(true);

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
        if (battle.prefabGM != null)
        {
            return;
        }
        var wave = new WaveAttack { curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)), deley = 1, time = 4 };
        Set(wave, "manuallyAttacks", new[] { new ManuallyAttackMode { type = TypeMissionOfGnome.Simple, timeWaiting = 0.5f, timeActive = 100 } });
        battle.waves = new[] { wave };
        battle.availableGnomes = new[] { TypeBehaviourGnomes.Gnome_Simple_Normal };
        battle.otherPrefabs = new GameObject[0];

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
        battle.prefabGM = gm;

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
        colors.availableColorsJelly = new[] { JellyColor.red };
        colors.availableColorsFactory = new[] { JellyColor.red };
        Set(battle, "jellyColors", colors);
        var award = ScriptableObject.CreateInstance<AwardOptions>();
        award._1_Star = new StarOptions { neededCandys = 1 };
        award._2_Star = new StarOptions { neededCandys = 2 };
        award._3_Star = new StarOptions { neededCandys = 3 };
        Set(battle, "award", award);
    }

    /// <summary>Prefabs the battle loads from Resources: gnomes, items of the location, weapons, FX, result windows.</summary>
    static void BattlePrefabs()
    {
        foreach (TypeBehaviourGnomes type in new[] { TypeBehaviourGnomes.Gnome_Simple_Normal, TypeBehaviourGnomes.Gnome_Invisable_Painter })
        {
            Engine.AddResource("TypeBehaviourGnomes/" + type, Gnome(type));
        }

        GameObject items = Engine.CreatePrefab("Items");
        for (int i = 0; i < 3; i++)
        {
            Item(items, TypeBehaviourItem.Candy, new Vector3(i - 6, 0, 5));
        }
        Item(items, TypeBehaviourItem.Detail, new Vector3(-6, 0, 6));
        Engine.AddResource("Location/Items", items);

        GameObject tap = Engine.CreatePrefab("StunWeapon");
        tap.AddComponent<SourceImpactStun>();
        Set(tap.AddComponent<TapWeapon>(), "mask", (LayerMask)1);
        Engine.AddResource("TypeWeaponsOfPlayer/StunWeapon", tap);

        GameObject drag = Engine.CreatePrefab("DragWeapon");
        Set(drag.AddComponent<DragWeapon>(), "mask", (LayerMask)1);
        Engine.AddResource("TypeWeaponsOfPlayer/DragWeapon", drag);

        GameObject throwing = Engine.CreatePrefab("ThrowEnemyWeapon");
        DragWeapon2 thrower = throwing.AddComponent<DragWeapon2>();
        Set(thrower, "mask", (LayerMask)1);
        Set(thrower, "sourceImpacts", throwing.AddComponent<SourceImpactsToRagdool>());
        Engine.AddResource("TypeWeaponsOfPlayer/ThrowEnemyWeapon", throwing);

        GameObject fx = Engine.CreatePrefab("ShokWaveAtStun");
        FxGroup group = fx.AddComponent<FxGroup>();
        Set(group, "fx", new[] { fx.AddComponent<ParticleSystem>() });
        Set(group, "animators", new Animator[0]);
        Engine.AddResource("TypeParticleSystem/ShokWaveAtStun", fx);

        Engine.AddResource("UIDialogType/UIBattle", Dialog<UIWindowDialog>("UIBattle"));
        Engine.AddResource("UIDialogType/UIWindiwVictory", Dialog<UIWindowVictory>("UIWindiwVictory"));
        Engine.AddResource("UIDialogType/UIWindiwFailed", Dialog<UIWindowFailed>("UIWindiwFailed"));
    }

    /// <summary>A gnome as the battle sees it: a collider tagged "Enemy", its impact receiver and its registry entry.</summary>
    public static GameObject Gnome(TypeBehaviourGnomes type)
    {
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
        GameObject item = Engine.CreatePrefab(type.ToString());
        item.transform.SetParent(parent.transform);
        item.transform.position = position;
        item.AddComponent<Rigidbody>().isKinematic = true;
        if (type == TypeBehaviourItem.Detail)
        {
            item.AddComponent<Detail>();
        }
        Set(item.AddComponent<RegistryItem>(), "type", type);
    }
}
