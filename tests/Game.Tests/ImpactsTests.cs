/*
 * Tests of the impact system: impact sources applying damage and timed or state effects to
 * receivers, a tower AI that finds, faces and attacks gnomes, projectiles, the drag-drawn electric
 * line, and the click power that lengthens effects. Battle loads the MainMenu scene with the
 * impact objects and is called first in every test. Gnome and Source create their objects
 * inactive, set fields by name through Host, and then activate them, so the components start with
 * those values. State and Timed read a receiver's current state effect and its list of timed
 * effects. Hp turns coeffHp back into hit points for the 10 HP gnomes.
 */
using System.Collections.Generic;
using Impacts;
using Mechanism;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class ImpactsTests
{
    internal static void Battle()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Host.ImpactObjects();
        Engine.Step(0.02f);
    }

    /// <summary>A gnome as the impacts reach it: the impact receiver and the hp receiver, registered as an enemy.</summary>
    internal static GameObject Gnome(Vector3 position, params object[] receivedFields)
    {
        GameObject gnome = Host.Inactive("Gnome", position);
        gnome.AddComponent<BoxCollider>();
        Host.Add<ImpactReceived>(gnome, receivedFields);
        // 10 HP and destroyAfterDeath, so coeffHp 0.8 means 8 hp left.
        Host.Add<DamageRecerver>(gnome, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent(), "destroyAfterDeath", true);
        // Registered as an enemy, so the searches used by towers and chains can find it.
        gnome.AddComponent<RegistryEnemy>();
        gnome.SetActive(true);
        return gnome;
    }

    static T Source<T>(params object[] fields) where T : ActionToTargetsBase
    {
        GameObject obj = Host.Inactive(typeof(T).Name, Vector3.zero);
        T source = Host.Add<T>(obj, fields);
        obj.SetActive(true);
        return source;
    }

    internal static object State(GameObject target)
    {
        return Host.Get(target.GetComponent<ImpactReceived>(), "currentEffectState");
    }

    static List<ImpactSomeTimes> Timed(GameObject target)
    {
        return (List<ImpactSomeTimes>)Host.Get(target.GetComponent<ImpactReceived>(), "currentEffectsChangeParametrs");
    }

    [Fact]
    public void F1_ImpactsReachTheReceiverScaledByResistanceAndStateEffectsConvertAndRunOut()
    {
        Battle();
        // resistanceHitDamage 0.5 halves the collider hit. -4 becomes -2, so the first hit takes
        // 10 hp to 8 (coeffHp 0.8) and the second to 6 (0.6).
        GameObject gnome = Gnome(new Vector3(1, 0, 1), "resistanceHitDamage", 0.5f);
        var damage = Source<SourceImpactsDamage>("typeDamage", TypeDamage.colliderHit, "valueChangeHp", -4f);
        var stun = Source<SourceImpactStun>("time", 1.5f);
        var freez = Source<SourceImpactsFreez>("time", 1f);
        var shock = Source<SourceImpactShok>("time", 1f);

        Assert.True(damage.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.Equal(0.8f, gnome.GetComponent<DamageRecerver>().coeffHp, 3);
        // A null target info is rejected, while a null second argument still lets the damage
        // apply.
        Assert.False(damage.ApplyImpactToTargets(null));
        Assert.True(damage.ApplyImpactToTargets(new TargetInfo(gnome), null));
        Assert.Equal(0.6f, gnome.GetComponent<DamageRecerver>().coeffHp, 3);
        Assert.True(stun.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectsStun>(State(gnome));
        // Freeze replaces stun as the state effect, and a new stun is refused while frozen.
        Assert.True(freez.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectCaramellFreez>(State(gnome));
        Assert.False(stun.ApplyImpactToTargets(new TargetInfo(gnome)));

        // 1.2 s outlasts the 1 s freeze, so no state effect is left and the shock can take the
        // slot.
        Engine.Run(1.2f, 0.05f);
        Assert.Null(State(gnome));
        Assert.True(shock.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectElectroShok>(State(gnome));

        GameObject plain = Gnome(new Vector3(3, 0, 1));
        // A 0.5 s injury is gone after 0.6 s.
        Assert.True(Source<SourceImpactsInjury>("time", 0.5f).ApplyImpactToTargets(new TargetInfo(plain)));
        Engine.Run(0.6f, 0.05f);
        Assert.Null(State(plain));
        // The ragdoll impact is accepted but leaves no state effect behind.
        Assert.True(Source<SourceImpactsToRagdool>("sourceDirection", new GameObject("Up").AddComponent<DirectionSource>()).ApplyImpactToTargets(new TargetInfo(plain)));
        Engine.Step(0.05f);
        Assert.Null(State(plain));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The only layer in the tower's line-of-sight mask: 1 &lt;&lt; 8 = 256.
    /// </summary>
    const int WallLayer = 8;

    /// <summary>A tower as its prefab holds it: impact receivers, a look task, a search of gnomes, walls in its line of sight.</summary>
    static AiTowerToEnemyRegion Tower(Behaviour weapon)
    {
        GameObject tower = Host.Inactive("Tower", Vector3.zero);
        tower.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        tower.AddComponent<ImpactReceived>();
        tower.AddComponent<ReceivedImpactMechanism>();
        var look = Host.Add<MoveTask>(tower, "speed", 0f, "valueCompletedAction", 100f);
        var aiTower = Host.Add<AiTowerToEnemyRegion>(tower, "strategySearchTargets", Host.SearchGnomes(tower, 10f), "baseTransformBehaviour", look,
            "maskRayLookTargets", (LayerMask)(1 << WallLayer), "enabledComponent", weapon, "timeAttack", 0.5f, "timeReload", 0.5f);
        tower.SetActive(true);
        return aiTower;
    }

    [Fact]
    public void F2_TowerFindsAGnomeTurnsAttacksReloadsAndIsInjuredThenDestroyedByImpacts()
    {
        Battle();
        Behaviour weapon = new GameObject("Weapon").AddComponent<DirectionSource>();
        AiTowerToEnemyRegion tower = Tower(weapon);
        var states = new List<int>();
        tower.OnChange += states.Add;
        // With no gnome in range, the tower reports no state change at all.
        Engine.Run(0.3f, 0.05f);
        Assert.Empty(states);

        // The gnome at (3, 0, 4) is 5 units away, inside the radius of 10. Within 0.2 s the tower
        // attacks with the weapon on and faces the gnome to within 1 degree.
        GameObject gnome = Gnome(new Vector3(3, 0, 4));
        Engine.Run(0.2f, 0.05f);
        Assert.Equal(MechanismState.Attack, tower.State);
        Assert.True(weapon.enabled);
        Assert.True(Vector3.Angle(tower.transform.forward, new Vector3(3, 0, 4)) < 1f);
        Engine.Run(1.1f, 0.05f);
        // The first four state changes must come in this order, and the tower must be attacking
        // again at the end.
        Assert.Equal(new[] { 1, 2, 0, 1 }, states.GetRange(0, 4));
        Assert.Equal(MechanismState.Attack, tower.State);

        // A 1 s injury switches the tower Off and disables its AI component; it is still off 0.9 s
        // later.
        Assert.True(Source<SourceImpactsInjury>("time", 1f).ApplyImpactToTargets(new TargetInfo(tower.gameObject)));
        Assert.Equal(MechanismState.Off, tower.State);
        Assert.False(tower.enabled);
        Engine.Run(0.9f, 0.05f);
        Assert.Equal(MechanismState.Off, tower.State);
        // Once the injury ends, the tower comes back in Reload and then ReadyForAttack, with the
        // weapon off in both.
        Assert.True(Engine.Run(() => tower.State == MechanismState.Reload, 0.5f, 0.05f));
        Assert.True(tower.enabled);
        Assert.False(weapon.enabled);
        Assert.True(Engine.Run(() => tower.State == MechanismState.ReadyForAttack, 1f, 0.05f));
        Assert.False(weapon.enabled);

        // The destroy impact removes the tower after one step.
        Assert.True(Source<SourceImpactsDestroy>().ApplyImpactToTargets(new TargetInfo(tower.gameObject)));
        Engine.Step(0.05f);
        Assert.True(tower == null);
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject Wall(Vector3 position)
    {
        GameObject wall = new GameObject("Wall");
        wall.layer = WallLayer;
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>();
        return wall;
    }

    /// <summary>
    /// The gnome stands at z = 3. A wall at z = 6 is behind it and does not block the shot, while
    /// one at z = 1.5 lies between tower and gnome and does.
    /// </summary>
    [Theory]
    [InlineData(6f, true)]
    [InlineData(1.5f, false)]
    public void F2_TowerShootsOverAWallBehindTheGnomeButNotThroughOneBefore(float wallAt, bool shoots)
    {
        Battle();
        Behaviour weapon = new GameObject("Weapon").AddComponent<DirectionSource>();
        AiTowerToEnemyRegion tower = Tower(weapon);
        Wall(new Vector3(0, 0, wallAt));
        Gnome(new Vector3(0.1f, 0, 3));
        Engine.Run(0.3f, 0.05f);
        Assert.Equal(shoots, tower.State == MechanismState.Attack);
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b) < 0.01f;
    }

    /// <summary>
    /// coeffHp times the 10 HP that every Gnome gets.
    /// </summary>
    internal static float Hp(GameObject gnome)
    {
        return gnome.GetComponent<DamageRecerver>().coeffHp * 10;
    }

    [Fact]
    public void F3_ProjectileHitsAGnomeAppliesItsImpactToTheGnomesFoundAndIsDestroyed()
    {
        Battle();
        // The projectile flies along +z at 10 units per second into the gnome at z = 4. That gnome
        // and its neighbour about 0.82 away each lose 3 hp, the gnome 5 away loses none, and the
        // projectile is gone within 0.5 s.
        GameObject gnome = Gnome(new Vector3(0, 0, 4)), near = Gnome(new Vector3(0.8f, 0, 4.2f)), far = Gnome(new Vector3(5, 0, 4));
        Projectile projectile = Object.Instantiate(Host.ProjectilePrefab<Projectile>(3f), Vector3.zero, Quaternion.identity);
        projectile.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);

        Engine.Run(0.5f, 0.02f);
        Assert.True(projectile == null);
        Assert.Equal((7f, 7f, 10f), (Hp(gnome), Hp(near), Hp(far)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F3_HomingChainFollowsItsTargetsHitsCountTargetsThenIsDestroyed()
    {
        Battle();
        GameObject first = Gnome(new Vector3(4, 0, 0)), second = Gnome(new Vector3(4, 0, 5)), third = Gnome(new Vector3(-4, 0, 9));
        // The prefab has countTargets 2 and searches for gnomes within 8 units; the second chain
        // reuses it.
        GameObject prefab = Host.ProjectilePrefab<ProjectileHomingChain>(2f, "countTargets", 2).gameObject;
        Host.Set(prefab.GetComponent<ProjectileHomingChain>(), "strategySearchTargets", Host.SearchGnomes(prefab, 8f));
        var chain = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<ProjectileHomingChain>();
        chain.Setup(first);

        Engine.Run(0.3f, 0.02f);
        Assert.True(chain.transform.position.x > 2f);
        // Moving the first target after launch checks that the chain follows it rather than its
        // first position.
        first.transform.position = new Vector3(4, 0, -2);
        Engine.Run(2f, 0.02f);
        Assert.True(chain == null);
        // Only two gnomes lose 2 hp each. The third is about 8.9 from the second, beyond the
        // 8-unit search, and the count of 2 is spent.
        Assert.Equal((8f, 8f, 10f), (Hp(first), Hp(second), Hp(third)));

        // The second chain runs far from the earlier gnomes, with colliders shrunk to 0.1 so each
        // hit needs the projectile at the gnome. With countTargets 3, all three gnomes lose 2 hp.
        GameObject[] row = { Gnome(new Vector3(30, 0, 0)), Gnome(new Vector3(30, 0, 4)), Gnome(new Vector3(26, 0, 4)) };
        foreach (GameObject gnome in row)
        {
            gnome.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
        }
        Host.Set(prefab.GetComponent<ProjectileHomingChain>(), "countTargets", 3);
        Object.Instantiate(prefab, new Vector3(26, 0, 0), Quaternion.identity).GetComponent<ProjectileHomingChain>().Setup(row[0]);
        Engine.Run(2f, 0.02f);
        Assert.Equal((8f, 8f, 8f), (Hp(row[0]), Hp(row[1]), Hp(row[2])));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F4_DragOverTheGroundMakesAPathThatTheElectricLineAndLineRendererFollow()
    {
        Battle();
        var (drag, electro, line) = Host.DragElectricity(9);
        Engine.Step(0.02f);
        // The mouse is held down over ground points (0, 0, 0), (3, 0, 0) and (3, 0, 4), one step
        // apart.
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(0, 0, 0)), true);
        Engine.Step(0.02f);
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(3, 0, 0)), true);
        Engine.Step(0.02f);
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(3, 0, 4)), true);
        Engine.Run(0.1f, 0.02f);

        // Only the start and end points remain, each lifted to y = 1. The electric line shares
        // that path, and the line renderer has 2 positions.
        Vector3 from = new Vector3(0, 1, 0), to = new Vector3(3, 1, 4);
        Assert.True(drag.PointsPath.Length == 2 && Near(drag.PointsPath[0], from) && Near(drag.PointsPath[1], to));
        Assert.Equal(drag.PointsPath, electro.PointsPath);
        Assert.True(line.positionCount == 2 && Near(line.GetPosition(1), to));
        // The bolt has more than two points, running from the path's start to its end.
        Vector3[] bolt = electro.GetPointsPathLines();
        Assert.True(bolt.Length > 2 && Near(bolt[0], from) && Near(bolt[bolt.Length - 1], to));

        // Releasing the mouse empties the path and the line renderer.
        Engine.SetMouse(Engine.ScreenPointOf(new Vector3(3, 0, 4)), false);
        Engine.Run(0.1f, 0.02f);
        Assert.Empty(drag.PointsPath);
        Assert.Equal(0, line.positionCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void F1_ChagePowerByClickLengthensTimedEffectsWhileItLastsRetentionToo()
    {
        Battle();
        GameObject gnome = Gnome(new Vector3(1, 0, 1)), other = Gnome(new Vector3(2, 0, 1));
        var retention = Source<SourceImpactRetention>("time", 1f);
        GameObject button = Host.Inactive("PowerButton", Vector3.zero);
        // The power lasts 3 s with powerMod 2 and acts on the 1 s retention source.
        var power = Host.Add<ChagePowerByClick>(button, "impact", retention, "time", 3f, "powerMod", 2f);
        button.SetActive(true);

        // The click moves the state from 100 to 101. A 1 s retention applied then is still running
        // after 1.5 s.
        power.OnMouseUpAsButton();
        Assert.Equal(101, power.GetState());
        retention.ApplyImpactToTargets(new TargetInfo(gnome));
        Engine.Run(1.5f, 0.05f);
        Assert.Single(Timed(gnome));
        // After 3.5 s in all, the power has ended (state 100) and the retention is gone.
        Engine.Run(2f, 0.05f);
        Assert.Equal(100, power.GetState());
        Assert.Empty(Timed(gnome));
        // Applied after the power ends, the 1 s retention is gone within 1.2 s.
        retention.ApplyImpactToTargets(new TargetInfo(other));
        Engine.Run(1.2f, 0.05f);
        Assert.Empty(Timed(other));
        // A click right after the power ends leaves the state at 100, while a click 3.5 s later
        // sets 101 again.
        power.OnMouseUpAsButton();
        Assert.Equal(100, power.GetState());
        Engine.Run(3.5f, 0.05f);
        power.OnMouseUpAsButton();
        Assert.Equal(101, power.GetState());
    }

    [Fact]
    public void F1_TimedEffectsEndingInTheSameFrameAllEndThatFrame()
    {
        Battle();
        GameObject gnome = Gnome(new Vector3(1, 0, 1));
        // Two 1 s effects start in the same frame, so in the first frame the count falls below 2
        // it must already be 0.
        Source<SourceImpactRetention>("time", 1f).ApplyImpactToTargets(new TargetInfo(gnome));
        Source<SourceImpactsChageSpeed>("time", 1f).ApplyImpactToTargets(new TargetInfo(gnome));
        Assert.Equal(2, Timed(gnome).Count);
        Assert.True(Engine.Run(() => Timed(gnome).Count < 2, 2f, 0.05f));
        Assert.Empty(Timed(gnome));

        // isRemoveBadEffects true removes the retention and keeps the speed-up with coeffModSpeed
        // 2; false removes the speed-up and keeps the retention.
        var fast = Source<SourceImpactsChageSpeed>("time", 1f, "coeffModSpeed", 2f);
        foreach (bool bad in new[] { true, false })
        {
            Source<SourceImpactRetention>("time", 1f).ApplyImpactToTargets(new TargetInfo(gnome));
            fast.ApplyImpactToTargets(new TargetInfo(gnome));
            Source<SourceImpactRemoveEffects>("isRemoveBadEffects", bad).ApplyImpactToTargets(new TargetInfo(gnome));
            Assert.Equal(bad ? NamesMetodImpactToEnemy.ApplySpeedUp : NamesMetodImpactToEnemy.ApplyRetention, Assert.Single(Timed(gnome)).nameTargetMetod);
            // The surviving 1 s effect must end within 1.2 s before the next round starts.
            Assert.True(Engine.Run(() => Timed(gnome).Count == 0, 1.2f, 0.05f));
        }
    }
}
