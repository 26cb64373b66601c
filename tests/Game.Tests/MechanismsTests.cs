/*
 * Exercises the game's impact sources, impact receivers, towers, traps, swipe launchers, path
 * generators and energy bars inside a stepped test engine, and asserts on state, HP, positions and
 * paths. Each test first builds a scene through Host or ImpactsTests, then creates components on
 * inactive objects, passing their fields as name/value pairs, and only then activates them.
 * Impacts are applied directly through ApplyImpactToTargets with a TargetInfo. Simulated time
 * advances only through Engine.Step and Engine.Run, so timed effects run out only as those calls
 * are made. Every test ends by asserting that the engine recorded no exceptions.
 */
using System.Linq;
using Impacts;
using Mechanism;
using UnityEngine;
using Xunit;

public class MechanismsTests
{
    /// <summary>The location with thieves spawned from their prefab at the given x.</summary>
    static GnomeWithInventory[] Thieves(params float[] xs)
    {
        // The location scene is loaded and stepped once before the thief prefab is registered, so
        // spawning happens in a scene that has already run a frame.
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.GnomeLocation();
        Engine.Step(0.02f);
        // Registering the prefab under this resource path is what lets MakePrefabByType below find
        // and instantiate it for Gnome_Simple_Normal.
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", Host.GnomeThiefPrefab());
        // One gnome is spawned per x on the x axis, in argument order, so the index of each x in
        // the call is the index of its gnome in the result.
        return xs.Select(x => BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, new Vector3(x, 0, 0), Quaternion.identity).GetComponent<GnomeWithInventory>()).ToArray();
    }

    static T Source<T>(params object[] fields) where T : ActionToTargetsBase
    {
        // The object starts inactive so that the fields passed to Host.Add are in place before the
        // component's activation callbacks run; activating first would let it start with default
        // fields.
        GameObject obj = Host.Inactive(typeof(T).Name, Vector3.zero);
        T source = Host.Add<T>(obj, fields);
        obj.SetActive(true);
        return source;
    }

    static bool Apply(ActionToTargetsBase source, Component target)
    {
        return Apply(source, target.gameObject);
    }

    /// <summary>
    /// Returns whatever the source reports for a TargetInfo built on the bare object, so a false
    /// result means the impact was refused, as several assertions below expect.
    /// </summary>
    static bool Apply(ActionToTargetsBase source, GameObject target)
    {
        return source.ApplyImpactToTargets(new TargetInfo(target));
    }

    [Fact]
    public void F1_PigRetentionFearRagdollSpeedAndFanReachTheGnomeAndTimedOnesRunOut()
    {
        // Five thieves at x = 1, -1, 2, -2, 3; g[0] through g[3] each get one state-changing
        // impact, and g[4] gets the speed and fan impacts.
        GnomeWithInventory[] g = Thieves(1, -1, 2, -2, 3);
        Host.Set(g[0], "pigState", g[0].gameObject.AddComponent<DirectionSource>());
        // g[4] is switched off while CharacterSpeedFromState is added and filled, then on again,
        // following the same inactive-then-activate order as Source.
        g[4].gameObject.SetActive(false);
        Host.Add<CharacterSpeedFromState>(g[4].gameObject, "move", g[4].GetComponent<MoveTask>(), "enemy", g[4]);
        g[4].gameObject.SetActive(true);
        Engine.Step(0.05f);

        Assert.True(Apply(Source<SourceImpactsConvertToPig>("time", 1f), g[0]));
        Assert.True(Apply(Source<SourceImpactRetention>("time", 1f), g[1]));
        Assert.True(Apply(Source<SourceImpactsFear>("distanceSafe", 4f), g[2]));
        Assert.True(Apply(Source<SourceImpactsToRagdool>("sourceDirection", Host.Inactive("Dir", Vector3.zero).AddComponent<DirectionSource>()), g[3]));
        // A speed coefficient of 0.25 on a base speed of 1 yields the 0.25 asserted below, and the
        // time of 1 is what lets it run out in the 1.2 seconds stepped later.
        Assert.True(Apply(Source<SourceImpactsChageSpeed>("time", 1f, "coeffModSpeed", 0.25f, "changeColorTarget", false), g[4]));
        // The fan's push is measured as the x difference from this position, taken right before
        // the fan is applied.
        Vector3 before = g[4].transform.position;
        Assert.True(Apply(Source<SourceImpactsFanReplace>("speedByMetrPerSecond", 100f), g[4]));
        Assert.Equal((GnomeState.ConvertedInPig, GnomeState.Retention, GnomeState.Fear, GnomeState.Fly), (g[0].State, g[1].State, g[2].State, g[3].State));
        Assert.True(g[4].transform.position.x > before.x);
        float pushed = g[4].transform.position.x - before.x;
        before = g[4].transform.position;
        // Same fan strength, but the TargetInfo carries 0.5, and the next assertion requires the
        // push to be exactly half the first one, to three decimals.
        Assert.True(Source<SourceImpactsFanReplace>("speedByMetrPerSecond", 100f).ApplyImpactToTargets(new TargetInfo(g[4].gameObject, 0.5f)));
        Assert.Equal(pushed / 2, g[4].transform.position.x - before.x, 3);
        Assert.Equal(0.25f, g[4].GetComponent<MoveTask>().Speed);

        // 1.2 seconds exceeds the 1-second time given to the pig, retention and speed sources, so
        // all three are expected to have run out.
        Engine.Run(1.2f, 0.05f);
        Assert.NotEqual(GnomeState.ConvertedInPig, g[0].State);
        Assert.NotEqual(GnomeState.Retention, g[1].State);
        Assert.Equal(1f, g[4].GetComponent<MoveTask>().Speed);
        // Fear has no time here, only a safe distance of 4, so it is polled for up to 3 seconds
        // rather than checked after a fixed run.
        Assert.True(Engine.Run(() => g[2].State != GnomeState.Fear, 3f));
        Assert.Empty(Engine.Exceptions);
    }

    static float Hp(GameObject gnome)
    {
        return ImpactsTests.Hp(gnome);
    }

    [Fact]
    public void F1_GroupRandomOverrideRemoveIgnoreConvertAndSplashActOnTheirTargets()
    {
        ImpactsTests.Battle();
        // a and b lie close together near (1.5, 0, 1) while c is far off at (8, 0, 8); the
        // override search below depends on that layout.
        GameObject a = ImpactsTests.Gnome(new Vector3(1, 0, 1)), b = ImpactsTests.Gnome(new Vector3(2, 0, 1)), c = ImpactsTests.Gnome(new Vector3(8, 0, 8));
        var hit = Source<SourceImpactsDamage>("valueChangeHp", -1f);
        var stun = Source<SourceImpactStun>("time", 5f);
        // The group applies both the -1 damage and the stun to a, so a goes from 10 to 9 and
        // carries a stun effect.
        Assert.True(Apply(Source<SourceImpactsGroup>("sources", new ActionToTargetsBase[] { hit, stun }), a));
        Assert.Equal(9f, Hp(a));
        Assert.IsType<EffectsStun>(ImpactsTests.State(a));
        Assert.True(Apply(Source<SourceImpactRemoveEffects>(), a));
        Assert.Null(ImpactsTests.State(a));
        // While the ignore effect lasts, the same hit returns false; after stepping 1.1 seconds,
        // past its time of 1, the hit lands and takes a from 9 to 8.
        Assert.True(Apply(Source<SourceImpactIgnogeImpacts>("time", 1f), a));
        Assert.False(Apply(hit, a));
        Engine.Run(1.1f, 0.05f);
        Assert.True(Apply(hit, a));
        Assert.Equal(8f, Hp(a));

        // The random source applies one of its two members, so b ends at 9 or 8 depending on which
        // damage was picked.
        Assert.True(Apply(Source<SourceImpactsRandom>("sources", new ActionToTargetsBase[] { hit, Source<SourceImpactsDamage>("valueChangeHp", -2f) }), b));
        Assert.Contains(Hp(b), new[] { 9f, 8f });
        float hpB = Hp(b);
        GameObject over = Host.Inactive("Override", new Vector3(1.5f, 0, 1));
        // The override searches gnomes within 2 of (1.5, 0, 1), which takes in a and b but not c,
        // so the hit lowers a from 8 to 7 and b by 1 while c stays at 10.
        Host.Add<SourceImpactOverrideTargets>(over, "impact", hit, "searchTargets", Host.SearchGnomes(over, 2f));
        over.SetActive(true);
        // Called with no target, because the override supplies its own targets from its search.
        Assert.True(over.GetComponent<SourceImpactOverrideTargets>().ApplyImpactToTargets());
        Assert.Equal((7f, hpB - 1, 10f), (Hp(a), Hp(b), Hp(c)));

        // A Candy prefab must be registered under this path before the converter runs, since the
        // selector picks Item with the Candy type.
        Engine.AddResource("TypeBehaviourItem/Candy", Engine.CreatePrefab("Candy"));
        GameObject convert = Host.Inactive("Convert", Vector3.zero);
        var selector = convert.AddComponent<SelectorGameContent>();
        selector.typeContent = TypeGameContent.Item;
        selector.selectedType = (int)TypeBehaviourItem.Candy;
        Host.Add<SourceImpactConvertToAnother>(convert, "selectorContent", selector);
        convert.SetActive(true);
        Assert.True(Apply(convert.GetComponent<SourceImpactConvertToAnother>(), c));
        // A frame is stepped because the converted gnome is destroyed only at the end of a frame;
        // the null check relies on Unity's overloaded equality for destroyed objects.
        Engine.Step(0.02f);
        Assert.True(c == null);
        // The candy must appear at c's old position, (8, 0, 8).
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Candy") && t.position == new Vector3(8, 0, 8));

        // The splash action needs this prefab registered; the assertion only checks that a
        // SpotOfScreen object now exists.
        Engine.AddResource("SpotOfScreen", Engine.CreatePrefab("SpotOfScreen"));
        Assert.True(Apply(Source<ActionAddSplashToScreen>(), a));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("SpotOfScreen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F1_KingShieldShadowShadowTPAndSavageAlphaReceiveImpactsTheirOwnWay()
    {
        ImpactsTests.Battle();
        var hit = Source<SourceImpactsDamage>("valueChangeHp", -1f);
        GameObject king = ImpactsTests.Gnome(new Vector3(1, 0, 0));
        // The default receiver is destroyed and a frame is stepped so that it is gone before the
        // king receiver is added in its place.
        Object.Destroy(king.GetComponent<ImpactReceived>());
        Engine.Step(0.02f);
        king.SetActive(false);
        // The king overrides every supported impact with a change of -2 HP, accepts only
        // ApplyDamage, and ignores further impacts for 1 second after one lands.
        Host.Add<ImpactReceivedKing>(king, "overrideImpact", new EffectChangeCurrentHp(null, -2f, TypeDamage.none), "supportImpacts", new[] { NamesMetodImpactToEnemy.ApplyDamage }, "timeIgnoreImpact", 1f);
        king.SetActive(true);
        // Stun is not in supportImpacts, so it is refused.
        Assert.False(Apply(Source<SourceImpactStun>(), king));
        Assert.True(Apply(hit, king));
        // Refused because it falls inside the 1-second ignore window; HP is 10 - 2 = 8 after the
        // first hit.
        Assert.False(Apply(hit, king));
        Assert.Equal(8f, Hp(king));
        Engine.Run(1.1f, 0.05f);
        // After 1.1 seconds the window has passed, and the overriding -2 takes HP from 8 to 6.
        Assert.True(Apply(hit, king));
        Assert.Equal(6f, Hp(king));

        GameObject shieldObj = Host.Inactive("Shield", Vector3.zero);
        var shieldCollider = shieldObj.AddComponent<BoxCollider>();
        var shield = shieldObj.AddComponent<ImpactReceivedShield>();
        shieldObj.SetActive(true);
        // The gnome is built with this shield as its shield field; the hit is accepted, yet HP
        // stays at 10.
        GameObject guarded = ImpactsTests.Gnome(new Vector3(2, 0, 0), "shield", shield);
        Assert.True(Apply(hit, guarded));
        Assert.Equal(10f, Hp(guarded));
        shield.enabled = false;
        // Turning off the shield component must also switch off its collider.
        Assert.False(shieldCollider.enabled);

        GameObject shadow = Shadow<ImpactReceivedOfShadow>(new Vector3(3, 0, 0));
        Assert.True(Apply(hit, shadow));
        Assert.Equal(9f, Hp(shadow));
        // Freezing a shadow destroys it, which shows as null one frame later.
        Assert.True(Apply(Source<SourceImpactsFreez>(), shadow));
        Engine.Step(0.02f);
        Assert.True(shadow == null);

        // A grid is created and stepped once before the teleporting shadow is built.
        Host.Add<GridSystem>(new GameObject("Grid"), "realTimeUpdate", true, "sizeGrid", 6);
        Engine.Step(0.02f);
        GameObject tp = Shadow<ImpactReceivedOfShadowTP>(new Vector3(0, 0, 0), "timeReloadAbility", 1f);
        // The first hit is accepted without any HP loss and moves the shadow more than 3 units
        // from the origin; the second hit, inside the reload time of 1, costs 1 HP.
        Assert.True(Apply(hit, tp));
        Assert.Equal(10f, Hp(tp));
        Assert.True(tp.transform.position.magnitude > 3f);
        Assert.True(Apply(hit, tp));
        Assert.Equal(9f, Hp(tp));

        GameObject alpha = Shadow<ImpactReceiverOfSavageAlpha>(new Vector3(-3, 0, 0), "flyState", new GameObject("Fly").AddComponent<DirectionSource>());
        Assert.True(Apply(hit, alpha));
        Assert.Equal(9f, Hp(alpha));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A gnome whose impact receiver is the kind <typeparamref name="T"/>.</summary>
    static GameObject Shadow<T>(Vector3 position, params object[] fields) where T : ImpactReceivedBase
    {
        GameObject gnome = Host.Inactive(typeof(T).Name, position);
        Host.Add<T>(gnome, fields);
        // HP starts at 10, the events are given empty instances, and the object is destroyed once
        // it dies.
        Host.Add<DamageRecerver>(gnome, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent(), "destroyAfterDeath", true);
        gnome.SetActive(true);
        return gnome;
    }

    [Fact]
    public void F2_F3_HomingTowerAndBombCannonShootTheirProjectilesIntoTheGnome()
    {
        ImpactsTests.Battle();
        // The numbers given to ProjectilePrefab show up as damage below: the homing tower's
        // projectile costs 3 HP and the cannon's bomb costs 4.
        var homing = Host.TowerOf<AiTowerToEnemyProjectile>(8, "projectilePrefab", Host.ProjectilePrefab<ProjectileHoming>(3f), "timeReload", 5f);
        Projectile bombPrefab = Host.ProjectilePrefab<Projectile>(4f);
        bombPrefab.GetComponent<Rigidbody>().useGravity = true;
        bombPrefab.GetComponent<Rigidbody>().mass = 2f;
        var cannon = Host.TowerOf<AiCannonBomb>(8, "projectilePrefab", bombPrefab, "timeReload", 5f);
        // The cannon sits 40 units from the homing tower, so each tower in range 8 sees only the
        // gnome near it: a near the origin, b near x = 40.
        cannon.transform.position = new Vector3(40, 0, 0);
        homing.gameObject.SetActive(true);
        cannon.gameObject.SetActive(true);
        // The cannon holds a projectile as a child as soon as it is activated; that child is the
        // one expected to be fired.
        Projectile loaded = cannon.GetComponentInChildren<Projectile>();
        Assert.NotNull(loaded);

        GameObject a = ImpactsTests.Gnome(new Vector3(3, 0, 4)), b = ImpactsTests.Gnome(new Vector3(43, 0, 4));
        Engine.Run(0.2f, 0.02f);
        Assert.Equal(MechanismState.Attack, homing.State);
        // Once fired, the bomb is detached from the cannon.
        Assert.Null(loaded.transform.parent);
        // a is moved after the shot so that the homing projectile has to change course to reach
        // it.
        a.transform.position = new Vector3(-3, 0, 4);
        // 10 - 3 = 7 for a from the homing projectile and 10 - 4 = 6 for b from the bomb.
        Assert.True(Engine.Run(() => Hp(a) == 7f && Hp(b) == 6f, 2f, 0.02f));
        Assert.True(loaded == null);
        Assert.Empty(Object.FindObjectsOfType<ProjectileHoming>());
        // Within 3 seconds the cannon holds a new child projectile.
        Assert.True(Engine.Run(() => cannon.GetComponentInChildren<Projectile>() != null, 3f, 0.02f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F3_HomingProjectileWhoseTargetIsDestroyedFliesOnAndIsDestroyed()
    {
        ImpactsTests.Battle();
        GameObject gnome = ImpactsTests.Gnome(new Vector3(0, 0, 6));
        ProjectileHoming prefab = Host.ProjectilePrefab<ProjectileHoming>(3f);
        // The projectile's relevance timer is set to 10 checks per second so that it notices the
        // destroyed target within the short runs below.
        Host.Set(Host.Get(prefab, "timerChekRelevantTarget"), "countActionsPerSecond", 10f);
        var homing = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        homing.Setup(gnome);
        Engine.Run(0.2f, 0.02f);
        Object.Destroy(gnome);
        Engine.Run(0.5f, 0.02f);
        // After its target is gone the projectile keeps flying along +z and passes the gnome's old
        // z of 6.
        Assert.True(homing.transform.position.z > 6f);
        Assert.True(Engine.Run(() => homing == null, 3f, 0.02f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F2_RayTowerDrawsItsRayToTheGnomeOrAWallAndHurtsAlongItWhileAttacking()
    {
        ImpactsTests.Battle();
        var tower = Host.RayTower(8, 1f);
        tower.gameObject.SetActive(true);
        var electro = Object.FindObjectOfType<RealisticElectrosity>();
        GameObject gnome = ImpactsTests.Gnome(new Vector3(0, 0, 4));
        // The gnome's collider is made taller, which the ray endpoint asserted below depends on.
        gnome.GetComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        Engine.Run(0.3f, 0.02f);
        Assert.Equal(MechanismState.Attack, tower.State);
        // The ray has two points, and the second lies 10 units from the origin along the direction
        // to (0, 0.8, 4).
        Assert.True(electro.enabled && electro.PointsPath.Length == 2 && Vector3.Distance(electro.PointsPath[1], new Vector3(0, 0.8f, 4).normalized * 10) < 0.01f);
        Assert.True(Engine.Run(() => Hp(gnome) < 10f, 0.4f, 0.02f));
        // When the attack ends the tower must go to Reload, switch its line off and clear its
        // points.
        Assert.True(Engine.Run(() => tower.State == MechanismState.Reload, 0.5f, 0.02f));
        Assert.False(electro.enabled);
        Assert.Empty(electro.PointsPath);

        var wall = new GameObject("Wall");
        wall.layer = 8;
        // The wall's box spans z 6.5 to 7.5 and sits on the same layer that the ray is expected to
        // stop on.
        wall.AddComponent<BoxCollider>().size = new Vector3(2, 4, 1);
        wall.transform.position = new Vector3(0, 0, 7);
        Assert.True(Engine.Run(() => tower.State == MechanismState.Attack, 1f, 0.02f));
        // The endpoint stops at the wall's near face, z = 6.5, rather than reaching the gnome.
        Assert.True(Vector3.Distance(electro.PointsPath[1], new Vector3(0, 1.3f, 6.5f)) < 0.01f);
        Assert.Empty(Engine.Exceptions);
    }

    static T Launcher<T>(params object[] fields) where T : Swipebase
    {
        ImpactsTests.Battle();
        // A projectile with damage 2 and the value 9 are passed to the launcher, followed by any
        // extra fields.
        T launcher = Host.SwipeOf<T>(9, Host.ProjectilePrefab<Projectile>(2f).GetComponent<Rigidbody>(), fields);
        launcher.gameObject.SetActive(true);
        return launcher;
    }

    /// <summary>The player's finger presses on the swipe area and swipes down the screen (toward +z on the ground); the mouse follows it as on the device.</summary>
    static void Swipe()
    {
        Vector2 from = Engine.ScreenPointOf(new Vector3(0, 0, -2)), to = from - new Vector2(0, Screen.height * 0.2f);
        // The four steps give one frame of hover, a press, a drag to the end point and a release,
        // with the touch list following the mouse.
        foreach (var (at, down) in new[] { (from, false), (from, true), (to, true), (to, false) })
        {
            Engine.SetMouse(at, down);
            // No touches are reported while the finger is up, so only the pressed frames carry a
            // moved touch.
            Engine.SetTouches(down ? new[] { new Touch { position = at, phase = TouchPhase.Moved } } : null);
            Engine.Step(0.02f);
        }
    }

    [Fact]
    public void F2_SwipeLaunchesTheLoadedProjectileIntoTheGnomeThenReloadsOne()
    {
        var launcher = Launcher<Swipebase>();
        GameObject gnome = ImpactsTests.Gnome(new Vector3(0, 0, 6));
        Engine.Run(0.6f, 0.02f);
        Assert.Equal(MechanismState.ReadyForAttack, launcher.State);
        // Exactly one projectile, the loaded one, exists before the swipe.
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Swipe();
        Assert.Equal(MechanismState.Reload, launcher.State);
        // 10 - 2 = 8, the damage given to the launcher's projectile.
        Assert.True(Engine.Run(() => Hp(gnome) == 8f, 1f, 0.02f));
        Assert.True(Engine.Run(() => launcher.State == MechanismState.ReadyForAttack, 1f, 0.02f));
        Engine.Run(0.6f, 0.02f);
        // Once reloaded, the launcher again holds exactly one projectile, so the fired one is
        // gone.
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F2_AnimatedSwipeRaisesItsProjectileBeforeItCanLaunchAndGrowingSwipeLaunchesWithTheGrownPower()
    {
        var animated = Launcher<SwipeAnimated>("timeAnimUpProjectile", 1f);
        Engine.Run(0.6f, 0.02f);
        // With timeAnimUpProjectile set to 1 the launcher is still raising its projectile after
        // 0.6 seconds, its collider is off, and a swipe during that phase is ignored.
        Assert.Equal(MechanismState.Initiation, animated.State);
        Rigidbody body = Object.FindObjectOfType<Projectile>().GetComponent<Rigidbody>();
        Assert.False(body.GetComponent<Collider>().enabled);
        Swipe();
        Assert.Equal(MechanismState.Initiation, animated.State);
        Engine.Run(1f, 0.02f);
        Assert.Equal(MechanismState.ReadyForAttack, animated.State);
        Assert.True(body.GetComponent<Collider>().enabled);
        Swipe();
        Assert.Equal(MechanismState.Reload, animated.State);
        // A launched projectile gets gravity turned on.
        Assert.True(body.useGravity);

        var grow = Launcher<SwipeGrowProjectile>("timeGrowthPower", 1f, "maxPowerProjectile", 2f);
        GameObject gnome = ImpactsTests.Gnome(new Vector3(0, 0, 6));
        Engine.Run(2f, 0.02f);
        // After 2 seconds, past timeGrowthPower of 1, the projectile has grown to a scale of 1.
        Assert.Equal(1f, Object.FindObjectOfType<Projectile>().transform.localScale.x, 3);
        Swipe();
        Assert.True(Engine.Run(() => Hp(gnome) < 10f, 1f, 0.02f));
        // 10 - 6 = 4, twice the damage of 2 given to the prefab, which matches maxPowerProjectile
        // of 2.
        Assert.Equal(6f, Hp(gnome), 3);
        Assert.Empty(Engine.Exceptions);
    }

    static Transform Point(Component parent, Vector3 position)
    {
        var point = new GameObject("Point").transform;
        // The parent is set before the world position is assigned, so the point keeps the exact
        // world position asked for.
        point.SetParent(parent.transform, false);
        point.position = position;
        return point;
    }

    [Fact]
    public void F2_TrapGloveAndTeleportActOnAGnomeTheirDetectorSeesThenReloadAndRest()
    {
        ImpactsTests.Battle();
        // Trap: radius 1, damage 3, acting after a 0.1-second delay. Glove: damage 2, with guard
        // switched off while it acts. Teleport: a Replace action that moves objects to target.
        var trap = Host.TrapOf<Trap>(Vector3.zero, 1f, (obj, search) => Host.DamageAction(obj, search, 3f), "deleyAction", 0.1f);
        Behaviour guard = new GameObject("Guard").AddComponent<DirectionSource>();
        var glove = Host.TrapOf<BoxerGlove>(new Vector3(20, 0, 0), 1f, (obj, search) => Host.DamageAction(obj, search, 2f), "disabledComponent", guard);
        Transform target = null;
        var teleport = Host.TrapOf<Teleport>(new Vector3(40, 0, 0), 1f, (obj, search) => Host.Add<SomeAction.Replace>(obj, "targetPoint", target, "searchObjects", search));
        teleport.pointA = Point(teleport, new Vector3(40, 0, 2));
        teleport.pointB = target = Point(teleport, new Vector3(50, 0, 0));
        // When the Replace action was built, target was still null, so its targetPoint is set
        // again now that pointB exists.
        Host.Set(teleport.GetComponent<SomeAction.Replace>(), "targetPoint", target);
        var states = new System.Collections.Generic.List<int>();
        // Every state value the trap raises is recorded so that the exact order can be asserted.
        trap.OnChange += states.Add;
        foreach (var t in new Trap[] { trap, glove, teleport })
        {
            t.gameObject.SetActive(true);
        }
        Engine.Run(0.1f, 0.02f);
        // After starting, the teleport sits at pointA while pointB keeps its world position.
        Assert.Equal(new Vector3(40, 0, 2), teleport.transform.position);
        Assert.Equal(new Vector3(50, 0, 0), teleport.pointB.position);

        // One gnome is placed just inside each detector; c stands 0.5 from pointA.
        GameObject a = ImpactsTests.Gnome(new Vector3(0.5f, 0, 0)), b = ImpactsTests.Gnome(new Vector3(20.5f, 0, 0)), c = ImpactsTests.Gnome(new Vector3(40, 0, 2.5f));
        Engine.Step(0.02f);
        Assert.Equal(MechanismState.Attack, trap.State);
        Assert.False(guard.enabled);
        Engine.Run(0.7f, 0.02f);
        // 10 - 3 = 7 and 10 - 2 = 8, and c has been moved to pointB.
        Assert.Equal((7f, 8f), (Hp(a), Hp(b)));
        Assert.Equal(new Vector3(50, 0, 0), c.transform.position);
        // The trap must have raised exactly this sequence of values, and no others.
        Assert.Equal(new[] { 1, 2, 0, 6 }, states);
        Assert.True(guard.enabled);
        Assert.True(Engine.Run(() => trap.State == MechanismState.ReadyForAttack, 1f, 0.02f));
        Engine.Step(0.02f);
        // After the rest, a is still standing in the trap, yet one more frame causes no extra
        // damage.
        Assert.Equal(7f, Hp(a));
        Assert.Empty(Engine.Exceptions);
    }

    static Transform At(Vector3 position)
    {
        var point = new GameObject("P").transform;
        point.position = position;
        return point;
    }

    static RealisticElectrosity Electro(bool light)
    {
        var timer = new TimeInitiatorAction();
        Host.Set(timer, "countActionsPerSecond", 30f);
        // The line starts inactive with an empty set of main points and a timer firing 30 times
        // per second; callers activate it themselves.
        return Host.Add<RealisticElectrosity>(Host.Inactive("Electro", Vector3.zero), "timeInitiatorAction", timer, "mainPoints", new Vector3[0], "onLight", light);
    }

    static T Path<T>(params object[] fields) where T : Component
    {
        GameObject obj = Host.Inactive(typeof(T).Name, Vector3.zero);
        T path = Host.Add<T>(obj, fields);
        obj.SetActive(true);
        return path;
    }

    [Fact]
    public void F4_GeneratedFilteredAndAlignedPathsFeedFxLightsAndElectricLineGroups()
    {
        ImpactsTests.Battle();
        Transform pivot = At(Vector3.zero), target = At(new Vector3(0, 0, 9));
        var line = Path<GenerateLinePathToTarget>("pivot", pivot, "target", target);
        var filter = Path<FilterPath>("sourcePath", line, "mask", (LayerMask)(1 << 8));
        var trajectory = Path<GeneratePathByTrajectory>("pivot", pivot, "target", target, "lengthLineSegment", 1f);
        Engine.Step(0.02f);
        // A straight path from z 0 to z 9 comes out as four points, 3 apart.
        Assert.Equal(new[] { 0f, 3f, 6f, 9f }, line.PointsPath.Select(p => p.z));
        Assert.Equal(line.PointsPath, filter.PointsPath);
        var wall = new GameObject("Wall");
        wall.layer = 8;
        wall.AddComponent<BoxCollider>();
        // The wall uses the layer in the filter's mask and lies across the line at z 4.5, so the
        // filter gives an empty path.
        wall.transform.position = new Vector3(0, 0, 4.5f);
        Assert.Empty(filter.PointsPath);
        // The target moves twice with one step after each; the trajectory path is asserted to end
        // at 10.5, not at the target's current z of 11.
        target.position = new Vector3(0, 0, 10.5f);
        Engine.Step(0.02f);
        target.position = new Vector3(0, 0, 11f);
        Engine.Step(0.02f);
        Assert.Equal(new[] { 0f, 10.5f }, trajectory.PointsPath.Select(p => p.z));

        Transform[] corners = { At(Vector3.zero), At(new Vector3(2, 0, 5)), At(new Vector3(0, 0, 10)) };
        var transforms = Path<PathFromTransforms>("points", corners);
        Path<AlignmentPath>("sourcePath", transforms, "percentAlignmentPerSecond", 50f);
        // 50% per second for 1 second pulls the middle corner from x = 2 toward the straight line
        // between the ends, into the range 0.5 to 1.5.
        Engine.Run(1f, 0.02f);
        Assert.InRange(corners[1].position.x, 0.5f, 1.5f);

        var fx = Path<FXOnPoints>("prefabFX", Engine.CreatePrefab("Spark"));
        fx.PointsPath = transforms.PointsPath;
        // Three points, even identical ones, spawn three Spark objects, and the same points are
        // returned back.
        fx.PointsPath = new[] { Vector3.one, Vector3.one, Vector3.one };
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Spark") && t.position == Vector3.one));
        Assert.Equal(new[] { Vector3.one, Vector3.one, Vector3.one }, fx.PointsPath);
        // An empty path removes all sparks by the next frame.
        fx.PointsPath = new Vector3[0];
        Engine.Step(0.02f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Spark"));

        RealisticElectrosity lit = Electro(true), bolt = Electro(false);
        var group = Host.Add<ElectricityLineGroup>(Host.Inactive("Group", Vector3.zero), "pointsTransform", new[] { pivot, target }, "lines", new[] { lit, bolt });
        // The light intensity range is fixed at 4 to 4, so every light's intensity has to be
        // exactly 4.
        Host.Set(lit, "rangelightIntesity", new Vector2(4, 4));
        lit.gameObject.SetActive(true);
        bolt.gameObject.SetActive(true);
        group.gameObject.SetActive(true);
        // On activation the group pushes the positions of its two transforms to its lines.
        Assert.Equal(new[] { pivot.position, target.position }, bolt.PointsPath);
        Assert.Equal(bolt.PointsPath, group.PointsPath);
        for (int i = 0; i < 6; i++)
        {
            // Paths alternate between two and three points; the last pass, i = 5, uses three, so
            // the lights sit at the segment midpoints (0, 0, 2) and (2, 0, 4).
            group.PointsPath = new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4) }.Take(2 + i % 2).ToArray();
            Engine.Step(0.02f);
        }
        Assert.Equal(new[] { new Vector3(0, 0, 2), new Vector3(2, 0, 4) }, lit.GetComponentsInChildren<Light>().Select(l => l.transform.position));
        // The unlit line produces more than three points, more than its three input points.
        Assert.True(bolt.GetPointsPathLines().Length > 3);
        LineRenderer litLine = lit.GetComponent<LineRenderer>();
        Assert.True(litLine.startWidth <= 0.02f);
        Assert.Equal((Color)new Color32(0, 181, 255, 255), litLine.startColor);
        Assert.All(lit.GetComponentsInChildren<Light>(), l => Assert.Equal(4f, l.intensity));
        // The new width and intensity ranges apply by the next frame.
        Host.Set(lit, "rangeWidth", new Vector2(0.5f, 0.5f));
        Host.Set(lit, "rangelightIntesity", new Vector2(5, 5));
        Engine.Step(0.02f);
        Assert.Equal(0.5f, litLine.startWidth);
        Assert.All(lit.GetComponentsInChildren<Light>(), l => Assert.Equal(5f, l.intensity));
        group.enabled = false;
        // Disabling the group disables every line it holds.
        Assert.False(lit.enabled || bolt.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Ground and knob use their own layers, so masks can tell a hit on the knob from a hit on the
    /// ground.
    /// </summary>
    const int GroundLayer = 9, KnobLayer = 10;

    /// <summary>Ground seen from the main camera above and a knob on it at x = -3 (a box on its own layer).</summary>
    static void GroundWithKnob()
    {
        ImpactsTests.Battle();
        // The camera looks straight down from y = 20, so ScreenPointOf maps each ground point to a
        // distinct screen point.
        Camera.main.transform.position = new Vector3(0, 20, 0);
        Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
        var ground = new GameObject("Ground");
        ground.layer = GroundLayer;
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var knob = new GameObject("Knob");
        knob.layer = KnobLayer;
        knob.AddComponent<BoxCollider>();
        // The unit box centered at y = 0.5 has its top face at y = 1.
        knob.transform.position = new Vector3(-3, 0.5f, 0);
    }

    /// <summary>Hands in one finger per point (ids 0, 1, ...) in <paramref name="phase"/>, then steps a frame.</summary>
    static void Fingers(TouchPhase phase, params Vector3[] points)
    {
        Engine.SetTouches(points.Select((p, i) => new Touch { fingerId = i, position = Engine.ScreenPointOf(p), phase = phase }).ToArray());
        Engine.Step(0.02f);
    }

    static bool Near(Vector3[] path, params Vector3[] expected)
    {
        // Paths match only with equal length and every point within 0.01 of its counterpart.
        return path.Length == expected.Length && path.Zip(expected, (a, b) => Vector3.Distance(a, b) < 0.01f).All(x => x);
    }

    [Fact]
    public void F4_PathsFollowTouchesAndDragsThatStartOnTheirObject()
    {
        GroundWithKnob();
        LayerMask ground = 1 << GroundLayer, knob = 1 << KnobLayer;
        var touches = Path<PathFromToches>("mask", ground, "maxCountToch", 3);
        RealisticElectrosity first = Electro(false), second = Electro(false);
        first.gameObject.SetActive(true);
        second.gameObject.SetActive(true);
        var pairs = Path<PathsFromMultiToches>("mask", ground, "sourceFirstPath", first, "sourceSecondPAth", second);
        Vector3 a = new Vector3(0, 0, 0), b = new Vector3(4, 0, 0), c = new Vector3(4, 0, 4), d = new Vector3(0, 0, 4), up = Vector3.up;

        Fingers(TouchPhase.Began, a, b);
        // Touch points come out one unit above the ground points touched.
        Assert.True(Near(touches.PointsPath, a + up, b + up));
        // Two fingers feed the first line only, and the second line stays inactive.
        Assert.True(first.gameObject.activeSelf && Near(first.PointsPath, a + up, b + up));
        Assert.False(second.gameObject.activeSelf);
        Fingers(TouchPhase.Moved, a, b, c, d);
        // With maxCountToch of 3, four fingers give the first three points followed by the first
        // point again.
        Assert.True(Near(touches.PointsPath, a + up, b + up, c + up, a + up));
        // The third and fourth fingers form the second pair, which activates the second line with
        // c and d.
        Assert.True(second.gameObject.activeSelf && Near(second.PointsPath, c + up, d + up));
        // A single finger empties the touch path and deactivates both lines.
        Fingers(TouchPhase.Moved, a);
        Assert.Empty(touches.PointsPath);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);

        GameObject linePrefab = Engine.CreatePrefab("Line");
        var timer = new TimeInitiatorAction();
        Host.Add<RealisticElectrosity>(linePrefab, "timeInitiatorAction", timer, "mainPoints", new Vector3[0], "onLight", false);
        var multi = Path<PathFromDragFromObjMulti>("mask", ground, "maskTarget", knob, "prefabLine", linePrefab);
        // A frame with no fingers clears the touches left from above before the drag starts.
        Fingers(TouchPhase.Ended);
        // The drag begins on the knob at x = -3, which is in maskTarget.
        Fingers(TouchPhase.Began, new Vector3(-3, 0, 0));
        Fingers(TouchPhase.Moved, new Vector3(2, 0, 3));
        var line = Object.FindObjectsOfType<RealisticElectrosity>().Single(e => e.name.StartsWith("Line"));
        // The spawned line starts at y = 1, the knob's top, and ends at the ground point under the
        // finger.
        Assert.True(line.PointsPath.Length == 2 && line.PointsPath[0].y == 1f && Near(new[] { line.PointsPath[1] }, new Vector3(2, 0, 3)));
        Fingers(TouchPhase.Ended, new Vector3(2, 0, 3));
        Engine.SetTouches(null);
        Engine.Step(0.02f);
        // After the release, the spawned line is destroyed.
        Assert.True(line == null);

        multi.enabled = false;
        var drag = Path<PathFromDragFromObj>("mask", ground, "maskTarget", knob);
        // Only the second drag starts on the knob; the first starts on bare ground and must
        // produce no path.
        foreach (Vector3 from in new[] { new Vector3(3, 0, -3), new Vector3(-3, 0, 0) })
        {
            Engine.SetMouse(Engine.ScreenPointOf(from), true);
            Engine.Step(0.02f);
            Engine.SetMouse(Engine.ScreenPointOf(new Vector3(3, 0, 3)), true);
            Engine.Step(0.02f);
            Assert.Equal(from.z == 0, drag.PointsPath.Length == 2);
            Engine.SetMouse(Engine.ScreenPointOf(new Vector3(3, 0, 3)), false);
            Engine.Step(0.02f);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F4_ImpactFxPlaysFromThePoolStopsAfterItsTimeAndIsReused_EnergyShowsOnBothBars()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        new GameObject("ObjectsOfScene").AddComponent<Torvalio.RegistrGameObjects.ObjectsOfScene>();
        GameObject prefab = Engine.CreatePrefab("Sparks");
        // The FX group holds one particle system and no other parts.
        Host.Add<FxGroup>(prefab, "fx", new[] { prefab.AddComponent<ParticleSystem>() }, "componentsOfWorkFx", new Behaviour[0], "audios", new AudioSource[0], "renders", new Renderer[0], "animators", new Animator[0]);
        // Registered under FxBubbleDeath, the type named by the damage source below.
        Engine.AddResource("TypeParticleSystem/" + TypeParticleSystem.FxBubbleDeath, prefab);
        GameObject a = ImpactsTests.Gnome(new Vector3(1, 0, 1)), b = ImpactsTests.Gnome(new Vector3(3, 0, 1));
        var hit = Source<SourceImpactsDamage>("valueChangeHp", -1f, "timeFx", 0.5f, "typeFxAfterApplyImpact", TypeParticleSystem.FxBubbleDeath);
        Assert.True(Apply(hit, a));
        FxGroup fx = Object.FindObjectsOfType<FxGroup>().Single(f => f.name.StartsWith("Sparks"));
        // The effect plays 1.5 units above the hit gnome at (1, 0, 1).
        Assert.True(fx.isPlayning() && fx.transform.position == new Vector3(1, 1.5f, 1));
        Engine.Run(0.6f, 0.05f);
        // After 0.6 seconds, past timeFx of 0.5, the effect has stopped.
        Assert.False(fx.isPlayning());
        Assert.True(Apply(hit, b));
        // The second hit reuses the same Sparks object and moves it to b, rather than creating
        // another one.
        Assert.Single(Object.FindObjectsOfType<FxGroup>(), f => f.name.StartsWith("Sparks"));
        Assert.True(fx.isPlayning() && fx.transform.position == new Vector3(3, 1.5f, 1));

        GameObject bars = Host.Inactive("Bars", Vector3.zero);
        var renderer = bars.AddComponent<MeshRenderer>();
        renderer.material = new Material(Shader.Find("Standard"));
        renderer.material.SetColor("Emission", Color.black);
        var mat = Host.Add<ProgressBarMat>(bars, "colorMax", Color.white);
        Transform value = new GameObject("Value").transform, max = new GameObject("Max").transform;
        max.localPosition = new Vector3(0, 0, 10);
        var bar3D = Host.Add<ProgressBar3D>(bars, "objectProgress", value, "maxPoint", max);
        // Two energy managers on one object drive the two bar types, one each.
        var energy = Host.Add<EnergyManager>(bars, "sourceProgress", mat);
        Host.Add<EnergyManager>(bars, "sourceProgress", bar3D);
        bool full = false;
        mat.OnProgressMax = () => full = true;
        bars.SetActive(true);
        foreach (var manager in bars.GetComponents<EnergyManager>())
        {
            manager.energy = 1500;
        }
        Engine.Step(0.05f);
        // 1500 energy gives an emission of 0.5 and a position of 5 on the 0 to 10 bar, both half
        // of their full value, so full is 3000.
        Assert.Equal(0.5f, renderer.material.GetColor("Emission").r, 2);
        Assert.Equal(5f, value.localPosition.z, 1);
        Assert.False(full);
        // Set just below that full value; the next step must raise OnProgressMax.
        energy.energy = 2999.95f;
        Engine.Step(0.05f);
        Assert.True(full);
        Assert.Empty(Engine.Exceptions);
    }
}
