/*
 * Checks how each gnome kind reacts to impacts, damage and its own behaviours, in a scene whose
 * single candy is returned by Host.GnomeKindsScene. Most tests wait for the gnome to carry the
 * candy (StateItem.inEnemy). They then apply an effect or damage and assert the gnome state, the
 * candy state and the objects left in the scene. Many wait again to see the gnome recover and
 * retake the candy. Shown reads whether a named fx clone's mesh renderer is on. Every test ends by
 * checking that Engine.Exceptions is empty.
 */
using System.Collections.Generic;
using Impacts;
using UnityEngine;
using Xunit;

public class GnomeKindsTests
{
    [Fact]
    public void E4_FreezePigFearRetentionFanFlyAndConvert_DropTheCandyAndTheGnomeRecovers()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        GameObject gnome = Host.SpawnGnome(Host.GnomeThiefWithStates(), new Vector3(2, 0, 0));
        var brain = gnome.GetComponent<GnomeWithInventory>();
        var impacts = gnome.GetComponent<ImpactReceived>();
        var move = gnome.GetComponent<MoveTask>();
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCandy, 1f));
        // While carrying candy, the thief moves at speed 2.
        Assert.Equal(2f, move.Speed);

        // Each effect interrupts the gnome and drops the candy in the same call, so both are
        // checked before any time passes. The gnome then has 3 seconds to pick the candy up again.
        impacts.ApplyImpacts(new EffectCaramellFreez(0.5f, gnome));
        Assert.Equal((GnomeState.CaramelFreez, StateItem.onLocation), (brain.State, candy.StateItem));
        // Freezing hides the Mesh child, and it comes back when the gnome recovers.
        Assert.False(gnome.transform.Find("Mesh").gameObject.activeSelf);
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        Assert.True(gnome.transform.Find("Mesh").gameObject.activeSelf);

        impacts.ApplyImpacts(new EffectConvertToPig(0.5f, gnome));
        Assert.Equal((GnomeState.ConvertedInPig, StateItem.onLocation), (brain.State, candy.StateItem));
        // Converting to a pig spawns a pig clone, which is removed once the gnome recovers.
        Assert.NotNull(GameObject.Find("Pig(Clone)"));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        Assert.Null(GameObject.Find("Pig(Clone)"));

        impacts.ApplyImpacts(new EffectRetention(0.5f, gnome));
        Assert.Equal((GnomeState.Retention, StateItem.onLocation), (brain.State, candy.StateItem));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));

        var source = new GameObject("Fear");
        // The fear source is placed one unit to the gnome's left. When the brain is re-enabled,
        // the gnome is at least 3 units away, matching the 3 passed to EffectFear.
        source.transform.position = gnome.transform.position + Vector3.left;
        impacts.ApplyImpacts(new EffectFear(source, 3f, gnome));
        Assert.Equal((GnomeState.Fear, StateItem.onLocation), (brain.State, candy.StateItem));
        Assert.True(Engine.Run(() => brain.enabled, 3f));
        Assert.True(Vector3.Distance(gnome.transform.position, source.transform.position) >= 3f);

        Vector3 before = gnome.transform.position;
        impacts.ApplyImpacts(new EffectWindReplace(gnome, Vector3.forward));
        // The wind effect shifts the position by exactly the given vector, with no time passing.
        Assert.Equal(before + Vector3.forward, gnome.transform.position);

        // An upward vector of 300 lifts the gnome above y = 1 within a second. Within 4 seconds it
        // must land and reach a state other than Fly or TouchGroundFromFly.
        impacts.ApplyImpacts(new EffectFly(gnome, new Vector3(0, 300, 0)));
        Assert.Equal(GnomeState.Fly, brain.State);
        Assert.True(Engine.Run(() => gnome.transform.position.y > 1f, 1f));
        Assert.True(Engine.Run(() => brain.enabled && brain.State != GnomeState.Fly && brain.State != GnomeState.TouchGroundFromFly, 4f));

        Host.CandyAt(Vector3.zero).gameObject.SetActive(false);
        // A candy is registered under the resource path "TypeBehaviourItem/Candy" for
        // EffectConvertToAnother to use.
        Engine.AddResource("TypeBehaviourItem/Candy", Host.CandyAt(Vector3.zero).gameObject);
        impacts.ApplyImpacts(new EffectConvertToAnother(TypeBehaviourItem.Candy, gnome));
        Engine.Step(0.02f);
        // Within one step, the conversion destroys the gnome and leaves a Candy clone.
        Assert.True(gnome == null);
        Assert.NotNull(GameObject.Find("Candy(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E5_DeathRunsItsSomeActions_RageDetailsFxShakeEnabledImpactsReplaceAndSpawn()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        Host.TutorialItems();
        Host.RageAndCameraShake();
        Candy lying = Host.CandyAt(new Vector3(-3, 0.25f, 3));
        GameObject other = Host.Inactive("Other", new Vector3(-3, 0, -3));
        other.AddComponent<BoxCollider>();
        other.AddComponent<ImpactReceived>();
        // A second damageable target with 10 HP and empty events. The gnome's death actions later
        // bring its coeffHp to 0.6.
        Host.Add<DamageRecerver>(other, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent());
        other.SetActive(true);
        SlowFxByLinesRender slow = Host.SlowLines(other.transform);
        var replaceTo = new GameObject("ReplaceTo").transform;
        replaceTo.position = new Vector3(0, 0.25f, -4);
        GameObject prefab = Host.GnomeThiefPrefab();
        // Host.GnomeDeathActions wires the death actions onto the prefab before spawning. It is
        // given the slow lines, the other target, the replace point and the point (3, 0, -3).
        Host.GnomeDeathActions(prefab, slow, other, replaceTo, new Vector3(3, 0, -3));
        GameObject gnome = Host.SpawnGnome(prefab, new Vector3(2, 0, 0));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        // The camera position is saved so the shake can be detected as a change.
        Vector3 camera = Camera.main.transform.position;

        // A 20-point hit kills the thief. One step then runs its death actions together.
        gnome.GetComponent<DamageRecerver>().ApplyChangeHp(-20);
        Engine.Step(0.02f);

        // After that step, the combo level is 3 and two Detail pieces exist.
        Assert.Equal(3, ComboManager.i.LevelCombo);
        Assert.Equal(2, Object.FindObjectsOfType<Detail>().Length);
        Assert.NotNull(GameObject.Find("FxSmokeDeath(Clone)"));
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.Equal(0.6f, other.GetComponent<DamageRecerver>().coeffHp, 3);
        // The candy lying at (-3, 0.25, 3) is moved to replaceTo, and a candy now exists at
        // exactly (3, 0, -3).
        Assert.Equal(replaceTo.position, lying.transform.position);
        Assert.Contains(Object.FindObjectsOfType<Candy>(), c => c.transform.position == new Vector3(3, 0, -3));
        // The slow-line fx is on right after the death. Within 2 seconds it turns itself off and
        // its line clone is gone.
        Assert.True(slow.enabled);
        Assert.NotNull(GameObject.Find("SlowLine(Clone)"));
        Assert.True(Engine.Run(() => !slow.enabled, 2f));
        Assert.Null(GameObject.Find("SlowLine(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_E3_GnomeWithCartTakesCandyPutsItIntoTheCartTakesTheFullCartAndLeavesWithIt()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        Host.CandyAt(new Vector3(3.5f, 0.25f, 3.5f));
        CartOfGnome cart = Host.CartAt(new Vector3(-2, 0, 0), 1);
        GameObject gnome = Host.SpawnGnome(Host.GnomeWithCartPrefab(), new Vector3(2, 0, 0));
        var brain = gnome.GetComponent<GnomeWithCart>();
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        // The cart starts with no parent.
        Assert.Null(cart.transform.parent);

        // Once the cart holds one item, the candy is its grandchild, meaning it sits inside one of
        // the cart's children.
        Assert.True(Engine.Run(() => cart.inventory.countItems == 1, 3f));
        Assert.Equal(cart.transform, candy.transform.parent.parent);
        // Once the cart is enabled, it is in Move and parented under an object named PlaceForCart.
        Assert.True(Engine.Run(() => cart.enabled, 3f));
        Assert.Equal((CartOfGnome.CartState.Move, "PlaceForCart"), (cart.State, cart.transform.parent.name));
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCart, 1f));
        // The taken cart is no longer listed among the ready carts.
        Assert.Empty(RegistrCarts.GetAllReadyCarts());
        // Within 6 seconds, both the gnome and the cart have been destroyed.
        Assert.True(Engine.Run(() => gnome == null && cart == null, 6f));

        var takeOrPut = Host.SpawnGnome(Host.GnomeWithCartPrefab(), new Vector3(2, 0, 0)).GetComponent<GameAction.TakeOrPut>();
        // A fresh TakeOrPut is started at a cart and cancelled, then started at a plain object.
        // Both calls pass a null callback, and TakeCart has to end up disabled.
        takeOrPut.StartAction(Host.CartAt(new Vector3(-2, 0, 0), 1).gameObject, null);
        takeOrPut.Cancel();
        takeOrPut.StartAction(new GameObject("Stone"), null);
        Assert.False(takeOrPut.GetComponent<GameAction.TakeCart>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    static bool Shown(string fx)
    {
        // GameObject.Find returns null when no clone is found, so this throws instead of returning
        // false.
        return GameObject.Find(fx + "(Clone)").GetComponent<MeshRenderer>().enabled;
    }

    [Fact]
    public void E2_ShadowFxFollowItsState_SelfDestructionDiesAfterItsAction_InvisibleShowsOnlyInShock()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        GameObject shadow = Host.SpawnGnome(Host.GnomeShadowPrefab<GnomeShadow>(), new Vector3(2, 0, 0));
        Engine.Step(0.02f);
        // Before taking the candy, the shadow shows FxInjury and hides FxMixJelly. Carrying the
        // candy swaps them.
        Assert.True(Shown("FxInjury") && !Shown("FxMixJelly"));
        Assert.True(Engine.Run(() => shadow.GetComponent<GnomeShadow>().State == GnomeState.MoveWithCandy, 3f));
        Assert.True(!Shown("FxInjury") && Shown("FxMixJelly"));
        // The shadow is removed before the next kind is spawned next to a fresh candy.
        Object.Destroy(shadow);

        candy = Host.CandyAt(new Vector3(0, 0.25f, 0));
        GameObject self = Host.SpawnGnome(Host.GnomeShadowPrefab<ShadowSelfDestruction>(), new Vector3(2, 0, 0));
        var selfBrain = self.GetComponent<ShadowSelfDestruction>();
        // The self-destruction gnome reaches Death on its own with the candy left on the location.
        // It is destroyed within another 1.5 seconds.
        Assert.True(Engine.Run(() => selfBrain.State == GnomeState.Death, 3f));
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        Assert.True(Engine.Run(() => self == null, 1.5f));

        GameObject invisible = Host.SpawnGnome(Host.GnomeShadowPrefab<GnomeInVisable>(), new Vector3(2, 0, 0));
        var brain = invisible.GetComponent<GnomeInVisable>();
        var render = invisible.GetComponentInChildren<MeshRenderer>();
        Engine.Step(0.02f);
        // One step after spawning, the invisible gnome's renderer is off.
        Assert.False(render.enabled);
        // A shock of 1 shows the gnome. Shocks of 3 and then 4 leave it hidden again.
        brain.ApplyElectroShock(1);
        Assert.True(render.enabled);
        brain.ApplyElectroShock(3);
        brain.ApplyElectroShock(4);
        Assert.False(render.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_E5_PhoenixIsRebornOnceThenDies()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        GameObject gnome = Host.SpawnGnome(Host.GnomeShadowPrefab<GnomeShadowPhoenix>(), new Vector3(2, 0, 0));
        var brain = gnome.GetComponent<GnomeShadowPhoenix>();
        var damage = gnome.GetComponent<DamageRecerver>();
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));

        // The first 20-point hit puts the phoenix into Reborn rather than Death. The candy is
        // dropped, impacts are off and the bubble fx is shown. A shock wave follows within 2
        // seconds, and the gnome later retakes the candy with coeffHp at 0.8.
        damage.ApplyChangeHp(-20);
        Assert.Equal((GnomeState.Reborn, StateItem.onLocation), (brain.State, candy.StateItem));
        Assert.False(gnome.GetComponent<ImpactReceived>().enabled);
        Assert.True(Shown("FxBubbleDeath"));
        Assert.True(Engine.Run(() => GameObject.Find("ShokWaveAtStun(Clone)") != null, 2f));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 4f));
        Assert.Equal(0.8f, damage.coeffHp, 3);

        // An identical second hit gives Death, so the rebirth happens only once.
        damage.ApplyChangeHp(-20);
        Assert.Equal(GnomeState.Death, brain.State);
        Assert.True(Engine.Run(() => gnome == null, 1.5f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E3_ApplyImpactRandomActionEnabledExcuteSomeActionAndTheApplyActionController()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, 3));
        GameObject target = Host.Inactive("Target", new Vector3(1, 0, 0));
        target.AddComponent<BoxCollider>();
        target.AddComponent<ImpactReceived>();
        var hp = Host.Add<DamageRecerver>(target, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent());
        target.SetActive(true);
        GameObject actor = Host.Inactive("Actor", Vector3.zero);
        // ApplyImpact uses a damage source of -1. Each hit on the 10-HP target lowers its coeffHp
        // by 0.1.
        var apply = Host.Add<GameAction.ApplyImpact>(actor, "sourceImpact", Host.Add<SourceImpactsDamage>(actor, "valueChangeHp", -1f), "timeAction", 0.2f);
        var random = Host.Add<GameAction.Random>(actor, "actions", new GameAction.ToTarget[] { apply }, "timeAction", 0.2f);
        var moved = actor.AddComponent<MoveTask>();
        var enabled = Host.Add<GameAction.ActionEnabled>(actor, "enabledComponent", moved, "timeAction", 0.2f);
        var excute = Host.Add<GameAction.ExcuteSomeAction>(actor, "someAction", Host.Add<SomeAction.InstanceFx>(actor, "fx", TypeParticleSystem.FxInjury), "timeAction", 0.2f);
        var generator = Host.Add<InitiativeSourceGenerator>(actor, "actionsPerSecond", 2f);
        var controller = Host.Add<ApplyActionController>(actor, "initiative", generator, "strategySearchTargets", Host.Add<CustomTargets>(actor, "objects", new[] { target }), "action", apply);
        // Every component is disabled before the actor is activated, so none of them acts until
        // the test starts it.
        apply.enabled = random.enabled = moved.enabled = enabled.enabled = excute.enabled = controller.enabled = false;
        actor.SetActive(true);
        var results = new List<bool>();

        // Random has only apply to choose from, so a single hit lands: 1 - 0.1 = 0.9.
        random.StartAction(target, results.Add);
        Engine.Run(0.5f);
        Assert.Equal(new[] { true }, results);
        Assert.Equal(0.9f, hp.coeffHp, 3);

        enabled.StartAction(results.Add);
        // ActionEnabled turns the MoveTask on at once and off again after its 0.2-second
        // timeAction.
        Assert.True(moved.enabled);
        Engine.Run(0.5f);
        Assert.False(moved.enabled);
        excute.StartAction(results.Add);
        // ExcuteSomeAction runs the fx action immediately. After the wait, the three started
        // actions have each reported true.
        Assert.NotNull(GameObject.Find("FxInjury(Clone)"));
        Engine.Run(0.5f);
        Assert.Equal(new[] { true, true, true }, results);

        controller.enabled = true;
        // At 2 actions per second, 1.1 seconds give the controller two more hits on its custom
        // target: 0.9 - 2 × 0.1 = 0.7.
        Engine.Run(1.1f);
        Assert.Equal(0.7f, hp.coeffHp, 3);
        Assert.Empty(Engine.Exceptions);
    }
}
