/*
 * Scenario tests of the plain thief gnome, the defender, and the take and eat actions, run in the
 * PentHouse scene. Spawn rebuilds the scene and lays the candy. It then registers a prefab as a
 * resource under the Gnome_Simple_Normal path and builds the gnome through BuilderFromResources
 * from that type. The candy it lays is kept in the static candy field, which each test reads after
 * calling Spawn, so the field only holds the latest Spawn's candy. Each test checks at the end
 * that no exception was logged.
 */
using System.Collections.Generic;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class GnomesTests
{
    /// <summary>
    /// Set by every Spawn call and overwritten by the next one; it is only meaningful after Spawn.
    /// </summary>
    static Candy candy;

    /// <summary>The location with a candy lying on it, then a thief spawned at x.</summary>
    static GameObject Spawn(float x, Vector3 candyAt, bool deathFx = false, System.Func<GameObject> make = null)
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.GnomeLocation();
        candy = Host.CandyAt(candyAt);
        // One 0.02 s step runs the new scene and candy before the gnome's prefab is made.
        Engine.Step(0.02f);
        // make replaces the default thief prefab, as the defender test does with Defender.
        GameObject prefab = make != null ? make() : Host.GnomeThiefPrefab();
        if (deathFx)
        {
            // Only the death test asks for the death fx, which it looks up by clone name.
            Host.GnomeDeathFx(prefab);
        }
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", prefab);
        return BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, new Vector3(x, 0, 0), Quaternion.identity);
    }

    [Fact]
    public void E1_GnomeEntersByDoorTakesCandyLeavesIntoDarknessAndIsDestroyed_AnimatorFollowsState()
    {
        GameObject gnome = Spawn(8, new Vector3(1, 0.25f, 2));
        var states = new List<GnomeState>();
        var brain = gnome.GetComponent<GnomeWithInventory>();
        brain.OnChange += s => states.Add((GnomeState)s);
        Animator animator = gnome.GetComponentInChildren<Animator>();

        // Spawned at x = 8, the gnome must come within 0.8 of (4, 0, 0) inside 3 s.
        Assert.True(Engine.Run(() => Vector3.Distance(gnome.transform.position, new Vector3(4, 0, 0)) < 0.8f, 3f));
        Assert.Equal(1, brain.CompareTo(GnomeState.Idle));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 5f));
        // The ternary yields -1 when MoveWithCandy is not reached within 2 s. Otherwise the
        // animator's state integer must equal that state's value.
        Assert.Equal((int)GnomeState.MoveWithCandy, Engine.Run(() => brain.State == GnomeState.MoveWithCandy, 2f) ? animator.GetInteger("state") : -1);
        Assert.True(Engine.Run(() => gnome == null, 10f));

        Assert.Contains(GnomeState.Move, states);
        Assert.Contains(GnomeState.Action, states);
        // The candy carried out counts as exactly one destroyed candy.
        Assert.Equal(1, ObjectsOfScene.GetCountDestroyedCandys());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E4_StunShockAndPlayerDragDropTheCandyAndTheGnomeRecoversAfter()
    {
        GameObject gnome = Spawn(2, new Vector3(0, 0.25f, 0));
        var brain = gnome.GetComponent<GnomeWithInventory>();
        var impacts = gnome.GetComponent<Impacts.ImpactReceived>();
        // The stun lands while the candy is being taken (inActionProcess).
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inActionProcess, 3f));

        // A 1 s stun takes effect at once: the brain is in StartStun and the candy is back on the
        // location. After LoopStun, the gnome recovers and takes it again.
        impacts.ApplyImpacts(new Impacts.EffectsStun(1f, gnome));
        Assert.Equal(GnomeState.StartStun, brain.State);
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        Assert.True(Engine.Run(() => brain.State == GnomeState.LoopStun, 0.5f));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));

        // A shock of 1 drops the candy and hides the Mesh. A second call with 4 shows the Mesh
        // again and the theft resumes.
        brain.ApplyElectroShock(1);
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        Assert.False(gnome.transform.Find("Mesh").gameObject.activeSelf);
        brain.ApplyElectroShock(4);
        Assert.True(gnome.transform.Find("Mesh").gameObject.activeSelf);
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));

        // The drag presses one unit above the gnome on screen, then moves the pointer 10 px up per
        // 0.05 s step, six times or 60 px in all, with the button held.
        Vector2 screen = Engine.ScreenPointOf(gnome.transform.position + Vector3.up);
        Engine.SetMouse(screen, true);
        Engine.Step(0.05f);
        for (int i = 1; i <= 6; i++)
        {
            Engine.SetMouse(new Vector2(screen.x, screen.y + 10 * i), true);
            Engine.Step(0.05f);
        }
        Assert.Equal(GnomeState.Dragable, brain.State);
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        // Releasing the button turns Dragable into Fly, and within 6 s the gnome is carrying the
        // candy again.
        Engine.SetMouse(screen, false);
        Engine.Step(0.05f);
        Assert.Equal(GnomeState.Fly, brain.State);
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCandy, 6f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E5_LethalHitKillsOnceDropsCandyPlaysTheDeathFxOfTheShockStateAndDestroysTheGnome()
    {
        // deathFx true adds the death fx to the prefab.
        GameObject gnome = Spawn(2, new Vector3(0, 0.25f, 0), true);
        var brain = gnome.GetComponent<GnomeWithInventory>();
        var damage = gnome.GetComponent<DamageRecerver>();
        int exits = 0;
        damage.OnExit += () => exits++;
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        // The shock is applied first, so the death plays the shock state's fx: smoke is found and
        // bubble is not.
        brain.ApplyElectroShock(1);

        // Two -20 hits in a row must raise OnExit only once and leave the candy on the location.
        damage.ApplyChangeHp(-20);
        damage.ApplyChangeHp(-20);

        Assert.Equal(1, exits);
        Assert.Equal(GnomeState.Death, brain.State);
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        Assert.NotNull(GameObject.Find("FxSmokeDeath(Clone)"));
        Assert.Null(GameObject.Find("FxBubbleDeath(Clone)"));
        Assert.True(Engine.Run(() => gnome == null, 1.5f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E3_TakeAndEatDoTheirEffectAndCallBackOnce_FarOrSnatchedTargetFails()
    {
        // Spawn is used only for the scene and the candy field; the gnome is destroyed at once.
        Object.Destroy(Spawn(-8, new Vector3(0, 0.25f, 1)));
        // The actor stays at the origin, so far lies 4 units away and the other two candies 1 unit
        // away.
        Candy far = Host.CandyAt(new Vector3(4, 0.25f, 0)), snatched = Host.CandyAt(new Vector3(1, 0.25f, 0)), eaten = Host.CandyAt(new Vector3(-1, 0.25f, 0));
        // Components are added while the actor is inactive, so Unity runs their Awake and OnEnable
        // only at SetActive(true), after the fields are set.
        var actor = new GameObject("Actor");
        actor.SetActive(false);
        var inventory = actor.AddComponent<Character3DInventory>();
        Host.Set(inventory, "pointsSlotForItem", new[] { actor.transform, actor.transform });
        var take = actor.AddComponent<GameAction.TakeItem>();
        take.character3DInventory = inventory;
        var eat = actor.AddComponent<GameAction.EatItem>();
        Host.Set(eat, "animationController", actor.AddComponent<Animator>());
        Host.Set(eat, "pointTakeItem", actor.transform);
        take.enabled = eat.enabled = false;
        actor.SetActive(true);
        var results = new List<bool>();
        // Eating with no target and no callback must leave the animator speed at 1 without
        // throwing.
        eat.StartAction(null, null);
        Engine.Run(1.2f);
        Assert.Equal(1f, actor.GetComponent<Animator>().speed);

        // Taking the near candy succeeds and fills one inventory slot. Taking the far one fails
        // and leaves it on the location.
        take.StartAction(candy.gameObject, results.Add);
        Engine.Run(1.2f);
        take.StartAction(far.gameObject, results.Add);
        Engine.Run(1.2f);
        Assert.Equal(new[] { true, false }, results);
        Assert.Equal((StateItem.inEnemy, StateItem.onLocation, 1), (candy.StateItem, far.StateItem, inventory.countItems));

        // The candy is snatched 0.3 s into eating by setting its state to dragablePlayer, so this
        // eat reports false.
        eat.StartAction(snatched.gameObject, results.Add);
        Engine.Run(0.3f);
        snatched.StateItem = StateItem.dragablePlayer;
        Engine.Run(1.2f);
        eat.StartAction(eaten.gameObject, results.Add);
        Engine.Run(1.2f);
        // The last eat succeeds and destroys its candy.
        Assert.Equal(new[] { true, false, false, true }, results);
        Assert.True(eaten == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_DefenderStopsToRaiseItsShieldThenStealsOnAndTheShieldReloads()
    {
        GameObject gnome = Spawn(3, new Vector3(0, 0.25f, 0), false, Defender);
        var brain = gnome.GetComponent<GnomeDefender>();
        var shield = gnome.GetComponentInChildren<DefenderShield>();

        // The defender first stops in Action, then its shield turns Enabled with its collider on.
        Assert.True(Engine.Run(() => brain.State == GnomeState.Action, 1f));
        Assert.True(Engine.Run(() => shield.State == DefenderShieldState.Enabled, 1.5f));
        Assert.True(shield.GetComponent<SphereCollider>().enabled);
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 2f));
        // While the shield is up, dragging the gnome is disabled; the Reload phase re-enables
        // dragging and turns the collider off.
        Assert.False(gnome.GetComponent<DragableGnome>().enabled);
        Assert.True(Engine.Run(() => shield.State == DefenderShieldState.Reload, 2f));
        Assert.True(gnome.GetComponent<DragableGnome>().enabled);
        Assert.False(shield.GetComponent<SphereCollider>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Builds the defender prefab. It adds a child shield whose collider, renderer and component
    /// start off, with 2 s active and 2 s reload. The prefab's DragableGnome is set as the
    /// component the defender toggles, and it too starts disabled.
    /// </summary>
    static GameObject Defender()
    {
        GameObject prefab = Host.GnomeThiefPrefab<GnomeDefender>();
        GameObject shieldObject = Engine.CreatePrefab("Shield");
        shieldObject.transform.SetParent(prefab.transform, false);
        var shieldCollider = shieldObject.AddComponent<SphereCollider>();
        shieldCollider.enabled = false;
        var renderer = shieldObject.AddComponent<MeshRenderer>();
        renderer.enabled = false;
        var shield = shieldObject.AddComponent<DefenderShield>();
        Host.Set(shield, "_collider", shieldCollider);
        Host.Set(shield, "_render", renderer);
        Host.Set(shield, "timeActive", 2f);
        Host.Set(shield, "timeReload", 2f);
        shield.enabled = false;
        Host.Set(prefab.GetComponent<GnomeDefender>(), "defenderShield", shield);
        Host.Set(prefab.GetComponent<GnomeDefender>(), "disabledComponent", prefab.GetComponent<DragableGnome>());
        prefab.GetComponent<DragableGnome>().enabled = false;
        return prefab;
    }
}
