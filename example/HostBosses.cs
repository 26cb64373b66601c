// The host's part for the boss locations: each boss scene's objects and the prefabs they load, built in code from the
// game's own classes, as the scene and prefab files would hold them. Called after the location's scene is loaded.
using GameAction;
using SearchTargets;
using Torvalio.AnimatorsController;
using Torvalio.Geometry;
using Torvalio.RegistrGameObjects;
using UnityEngine;

public static partial class Host
{
    /// <summary>Boss 1 (location "1 PentHouse"): the balloon, its progress controller and the wave director the boss events switch off.</summary>
    public static Ballon Boss1()
    {
        BossLocation();
        new GameObject("BossEvents").AddComponent<BossEvents>();
        GameDataManager.GetBattleOptions().waves = new[] { new WaveAttack { deley = 60 } };
        new GameObject("AiGameDesign").AddComponent<AiGameDesign>();

        GameObject root = new GameObject("Boss_1");
        root.SetActive(false);
        root.transform.position = new Vector3(-4, 0, 0);
        MoveTask move = root.AddComponent<MoveTask>();
        move.Speed = 4;
        move.enabled = false;
        Boss_1_States states = root.AddComponent<Boss_1_States>();
        Animated(root, states);
        GameObject body = Child(root, "Balloon", new Vector3(0, 4, 0));
        HeightByPosition height = body.AddComponent<HeightByPosition>();
        Set(height, "speed", 4f);
        GameObject gnome = Child(body, "Gnome", Vector3.zero);
        GameObject basket = Child(body, "Basket", new Vector3(0, -1, 0));
        basket.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        GameObject tutor = Child(root, "Tutor", Vector3.zero);
        tutor.SetActive(false);
        SpawnBase drop = Spawner(root, basket.transform);

        Ballon ballon = root.AddComponent<Ballon>();
        Set(ballon, "TransformBehaviour", move);
        Set(ballon, "characterAction", drop);
        Set(ballon, "boss_1_States", states);
        Set(ballon, "heightController", height);
        Set(ballon, "magnet", root.GetComponent<MagnetToGround>());
        Set(ballon, "objGnome", gnome);
        Set(ballon, "objBasket", basket);
        Set(ballon, "tutorObj", tutor);
        Set(ballon, "timeDeath", 0f);
        DamageRecerver balls = root.GetComponent<DamageRecerver>();
        Engine.AddPersistentListener(balls.OnGetHit, ballon, nameof(Ballon.OnGetHit));
        Engine.AddPersistentListener((UnityEngine.Events.UnityEventBase)Get(balls, "OnDeath"), ballon, nameof(Ballon.OnDestroyBalls));
        Set(root.AddComponent<RegistryBoss>(), "type", TypeBehaviourBoss.Boss_1);
        root.SetActive(true);

        GameObject controller = new GameObject("Boss1OfSceneController");
        controller.SetActive(false);
        Set(controller.AddComponent<Boss1OfSceneController>(), "sourceIProgress", balls);
        controller.SetActive(true);
        return ballon;
    }

    /// <summary>Boss 3 (location "3 IceCanvas"): the controller spawning painters, and the painter prefab it loads.</summary>
    public static Boss_3_OfSceneController Boss3()
    {
        BossLocation();
        Engine.AddResource("SpotOfScreen", Engine.CreatePrefab("SpotOfScreen"));

        GameObject painter = Engine.CreatePrefab("Gnome_Invisable_Painter");
        MoveTask aim = painter.AddComponent<MoveTask>();
        aim.Speed = 0;
        aim.valueCompletedAction = 1000;
        aim.enabled = false;
        GameObject paint = Child(painter, "Paint", new Vector3(0.5f, 1, 0));
        ApplyImpact throwPaint = painter.AddComponent<ApplyImpact>();
        throwPaint.enabled = false;
        Set(throwPaint, "minDistance", 1000f);
        Set(throwPaint, "sourceImpact", painter.AddComponent<ActionAddSplashToScreen>());
        GnomeInvisablePaiter gnome = painter.AddComponent<GnomeInvisablePaiter>();
        Set(gnome, "TransformBehaviour", aim);
        Set(gnome, "characterAction", throwPaint);
        Set(gnome, "projectileInHand", paint);
        Set(gnome, "anim", Animated(painter, gnome));
        Engine.AddPersistentListener((UnityEngine.Events.UnityEventBase)Get(painter.GetComponent<DamageRecerver>(), "OnDeath"), gnome, nameof(GnomeBase.OnDeath));
        Engine.AddResource("TypeBehaviourGnomes/" + TypeBehaviourGnomes.Gnome_Invisable_Painter, painter);

        return new GameObject("Boss_3_OfSceneController").AddComponent<Boss_3_OfSceneController>();
    }

    /// <summary>Boss 6 (location "6 Caves"): the demon registered as the boss, its two flasks and the boss-level battle controller.</summary>
    public static Demon Boss6()
    {
        BossLocation();
        BattleFunctional();
        GameObject root = new GameObject("Boss_6");
        root.SetActive(false);
        Demon demon = root.AddComponent<Demon>();
        Animated(root, demon);
        Set(demon, "action", Spell(root));
        Set(root.AddComponent<RegistryBoss>(), "type", TypeBehaviourBoss.Boss_6);
        root.SetActive(true);
        for (int i = 0; i < 2; i++)
        {
            GameObject flask = new GameObject(i == 0 ? "FlaskLeft" : "FlaskRight");
            flask.tag = TypeTags.Flask.ToString();
            flask.transform.position = new Vector3(i == 0 ? -3 : 3, 0, -3);
            flask.AddComponent<Flask_boss_6>().isLeft = i == 0;
        }
        new GameObject("BattleController").AddComponent<BattleControllerBoss6>();
        return demon;
    }

    /// <summary>Boss 7: the king with his spells, his gnome summons, his moves and turns, and a mechanism as the target of his spells.</summary>
    public static King Boss7()
    {
        BossLocation();
        GameObject mechanism = new GameObject("Mechanism");
        mechanism.tag = TypeTags.Mechanism.ToString();
        mechanism.transform.position = new Vector3(2, 0, -2);

        GameObject root = new GameObject("King");
        root.SetActive(false);
        MoveTask move = root.AddComponent<MoveTask>();
        move.Speed = 4;
        move.enabled = false;
        MoveTask turn = root.AddComponent<MoveTask>();
        turn.Speed = 0;
        turn.valueCompletedAction = 1000;
        turn.enabled = false;
        SearchByTag finder = root.AddComponent<SearchByTag>();
        Set(finder, "tags", new[] { TypeTags.Mechanism });
        King king = root.AddComponent<King>();
        Animated(root, king);
        Set(Get(king, "actionIdle"), "timedeley", 1f);
        var moveVariant = (King.MoveActionVariant)Get(king, "move");
        moveVariant.state = King.KingState.Move;
        Set(moveVariant, "transformTask", move);
        var turnVariant = (King.MoveActionVariant)Get(king, "rotate");
        turnVariant.state = King.KingState.Rotate;
        Set(turnVariant, "transformTask", turn);
        Set(king, "actionsTargetSpell", new[] { SpellVariant(root, finder, 3, King.KingState.CastSpellToTarget) });
        Set(king, "actionsNotTargetSpell", new[] { SpellVariant(root, finder, 2, King.KingState.CastSpellNotTarget) });
        var spawn = (King.ActionNonTargetVariant)Get(king, "actionSpawnGnome");
        spawn.priority = 1;
        spawn.state = King.KingState.CastSpellNotTarget;
        Set(spawn, "action", Spawner(root, root.transform));
        root.SetActive(true);
        return king;
    }

    static King.ActionToTargetVariant SpellVariant(GameObject root, SearchBase finder, byte priority, King.KingState state)
    {
        var variant = new King.ActionToTargetVariant { priority = priority, state = state };
        Set(variant, "finderTargets", finder);
        Set(variant, "action", Spell(root));
        return variant;
    }

    /// <summary>What a location holds for its gnomes and bosses: the registry, the location's path and shape, the grid of cells; the camera looks from the front.</summary>
    static void BossLocation()
    {
        Camera.main.transform.position = new Vector3(0, 10, -10);
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();
        GameObject location = new GameObject("LocationPath");
        location.SetActive(false);
        LocationPath path = location.AddComponent<LocationPath>();
        ShapeAsCube shape = location.AddComponent<ShapeAsCube>();
        Set(shape, "size", new Vector3(20, 20, 20));
        Set(path, "shapeOfLocation", shape);
        Set(path, "pointsDoor", new[] { Child(location, "Door", new Vector3(0, 0, 9)).transform });
        Set(path, "pointsInDarknes", new[] { Child(location, "Darkness", new Vector3(0, 0, 14)).transform });
        location.SetActive(true);
        GridSystem grid = new GameObject("GridSystem").AddComponent<GridSystem>();
        Set(grid, "sizeGrid", 5);
        grid.CreteGridFromCells();
    }

    /// <summary>The battle's functional groups (HUD, menu, victory and failed windows).</summary>
    static void BattleFunctional()
    {
        new GameObject("BattleFunctionalGroups").AddComponent<BattleFunctionalGroups>();
        new GameObject("WeaponsManager").AddComponent<WeaponsManager>(); // the HUD reads the player's weapons at Start
    }

    /// <summary>An animator fed with the state of <paramref name="source"/>.</summary>
    static AnimatorsController Animated(GameObject root, MonoBehaviour source)
    {
        Animator animator = root.AddComponent<Animator>();
        AnimationBySetInteger anim = root.AddComponent<AnimationBySetInteger>();
        Set(anim, "sourceBehaviour", source);
        Set(anim, "animators", new[] { animator });
        return anim;
    }

    /// <summary>A spell: its effect is switched on for the action's time.</summary>
    static ActionEnabled Spell(GameObject root)
    {
        GameObject fx = Child(root, "SpellFx", Vector3.zero);
        FxGroup group = fx.AddComponent<FxGroup>();
        group.enabled = false;
        ActionEnabled spell = root.AddComponent<ActionEnabled>();
        spell.enabled = false;
        Set(spell, "enabledComponent", group);
        return spell;
    }

    /// <summary>Summons a gnome at <paramref name="pivot"/>; the summoned prefab is handed to Resources.</summary>
    static SpawnBase Spawner(GameObject root, Transform pivot)
    {
        GameObject summon = Engine.CreatePrefab(TypeBehaviourGnomes.Gnome_Simple_Normal.ToString());
        summon.AddComponent<DamageRecerver>();
        Engine.AddResource("TypeBehaviourGnomes/" + TypeBehaviourGnomes.Gnome_Simple_Normal, summon);
        SelectorGameContent selector = root.AddComponent<SelectorGameContent>();
        selector.typeContent = TypeGameContent.GnomeEnemy;
        selector.selectedType = (int)TypeBehaviourGnomes.Gnome_Simple_Normal;
        SpawnBase spawn = root.AddComponent<SpawnBase>();
        spawn.enabled = false;
        Set(spawn, "pivotSummon", pivot);
        Set(spawn, "summonType", selector);
        return spawn;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }
}
