/*
 * Scenario tests for the gnome kinds beyond the plain thief. Each test builds the gnome-kinds
 * scene through Host, spawns one or more gnomes, and drives frame time with Engine.Run or
 * Engine.Step until a predicate holds or a time runs out. Engine.Run with a predicate returns
 * whether the condition was met in time, so each Assert.True around it also acts as a timeout.
 * Several tests count state changes through the gnome's OnChange event, which hands over the new
 * state as an int. Every test ends by checking that Engine.Exceptions stayed empty, so an
 * exception thrown during any update fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GnomeMoreTests
{
    [Fact]
    public void E2_ExcuteActionInLocationActsItsCountThenLeavesIntoDarkness()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, 3));
        // The gnome body gets an ExcuteSomeAction that plays an injury fx for 0.2 s, with a 0.3 s
        // reload between actions.
        var prefab = Host.GnomeBody<GnomeExcuteActionInLocation>("GnomeExcute");
        var fx = Host.Add<SomeAction.InstanceFx>(prefab.gameObject, "fx", TypeParticleSystem.FxInjury);
        Host.Set(prefab, "characterAction", Host.Action<GameAction.ExcuteSomeAction>(prefab.gameObject, "someAction", fx, "timeAction", 0.2f));
        Host.Set(prefab, "timeReload", 0.3f);
        GameObject gnome = Host.SpawnGnome(prefab.gameObject, new Vector3(8, 0, 0));
        int actions = 0;
        // Only entries into the Action state are counted; every other state adds 0.
        gnome.GetComponent<GnomeExcuteActionInLocation>().OnChange += s => actions += s == (int)GnomeState.Action ? 1 : 0;

        // Within 8 s the gnome must act exactly three times and then be destroyed. The destroyed
        // object compares equal to null, so the predicate ends the run.
        Assert.True(Engine.Run(() => gnome == null, 8f));
        Assert.Equal(3, actions);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_E3_MageStopsAtItsRangeLaunchesProjectilesWhileItSeesItemsThenLeaves()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, 3));
        DamageRecerver victim = Host.Victim(new Vector3(-4, 0, 3));
        // A Flask-tagged object stays in the scene while the mage keeps acting. Destroying it
        // further down is what precedes the mage leaving.
        var flask = new GameObject("Flask");
        flask.tag = TypeTags.Flask.ToString();
        GameObject gnome = Host.SpawnGnome(Host.GnomeMagePrefab(), new Vector3(3, 0, -1));
        var brain = gnome.GetComponent<GnomeMageItems>();

        Assert.True(Engine.Run(() => brain.State == GnomeState.Action, 3f));
        // The mage stops 5 to 5.6 units from the victim instead of walking up to it.
        Assert.InRange(Vector3.Distance(gnome.transform.position, victim.transform.position), 5f, 5.6f);
        Assert.True(Engine.Run(() => brain.State == GnomeState.Idle, 1f));
        // Once the action has ended, a homing projectile must exist, and its hit must leave the
        // victim at 0.8 of its hp.
        Assert.NotNull(Object.FindObjectOfType<ProjectileHoming>());
        Assert.True(Engine.Run(() => victim.coeffHp < 1f, 4f));
        Assert.Equal(0.8f, victim.coeffHp, 3);

        // With no flask left, the mage must be gone within 8 s.
        Object.Destroy(flask);
        Assert.True(Engine.Run(() => gnome == null, 8f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_ShieldBlocksTheGnomeNearDangerUntilItFliesOff_ThenTheGnomeStealsWithoutIt()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        GameObject gnome = Host.SpawnGnome(Host.GnomeWithShieldPrefab(), new Vector3(3, 0, 0));
        var brain = gnome.GetComponent<GnomeWithShield>();
        var shield = gnome.GetComponentInChildren<ShieldOFGnome>();
        // The gnome must first steal the candy and then move with its cart before the danger
        // appears.
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCart, 1f));

        // Created inactive so that the Mechanism tag is already set when the object becomes
        // active. It sits one unit in front of the gnome.
        var danger = Host.Inactive("Danger", gnome.transform.position + Vector3.forward);
        danger.tag = TypeTags.Mechanism.ToString();
        danger.SetActive(true);
        Assert.True(Engine.Run(() => brain.State == GnomeState.BlockedShield, 0.5f));
        // While blocked, the gnome must not move at all over half a second, and it resumes once
        // the danger is switched off.
        Vector3 blocked = gnome.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(blocked, gnome.transform.position);
        danger.SetActive(false);
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCart, 1f));

        // An upward fly impact of 100 knocks the shield off: it loses its parent and its
        // MagnetToGround switches on.
        shield.GetComponent<Impacts.ImpactReceived>().ApplyImpacts(new Impacts.EffectFly(shield.gameObject, Vector3.up * 100));
        Assert.Null(shield.transform.parent);
        Assert.True(shield.GetComponent<MagnetToGround>().enabled);
        // Danger placed right on the gnome no longer blocks it once the shield is gone.
        danger.transform.position = gnome.transform.position;
        danger.SetActive(true);
        Engine.Run(0.5f);
        Assert.NotEqual(GnomeState.BlockedShield, brain.State);
        // The fallen shield must be destroyed within 4 s, leaving the smoke death fx in the scene.
        Assert.True(Engine.Run(() => shield == null, 4f));
        Assert.NotNull(GameObject.Find("FxSmokeDeath(Clone)"));
        Assert.True(Engine.Run(() => gnome == null, 4f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_GnomeWithBallFliesInAtItsHeightDropsTheBallsAtTheCandyFallsAndSteals()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 1));
        GameObject gnome = Host.SpawnGnome(Host.GnomeWithBallPrefab(), new Vector3(3, 0, 0));
        var brain = gnome.GetComponent<GnomeWithBall>();
        Transform balls = gnome.transform.Find("Balls");
        // After a single 0.02 s step, the gnome already flies with its balls at exactly y = 4, and
        // its impact receiver is off.
        Engine.Step(0.02f);
        Assert.Equal((GnomeState.FlyWithBalls, 4f), (brain.State, gnome.transform.position.y));
        Assert.False(gnome.GetComponent<Impacts.ImpactReceived>().enabled);

        // When it switches to Fly, the balls are detached and the impact receiver is on again. The
        // balls are then destroyed within 2 s.
        Assert.True(Engine.Run(() => brain.State == GnomeState.Fly, 3f));
        Assert.Null(balls.parent);
        Assert.True(gnome.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.True(Engine.Run(() => balls == null, 2f));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 6f));
        // By the time it holds the candy, the gnome has come down below y = 0.5.
        Assert.True(gnome.transform.position.y < 0.5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_BroomVisitsEachTargetOnce_JumperBounces_RandomMoveActsAtFreeCellsApart()
    {
        Candy first = Host.GnomeKindsScene(new Vector3(0, 0.25f, 1));
        Candy second = Host.CandyAt(new Vector3(-2, 0.25f, -1));
        Host.GnomeGrid();
        // The broom gnome is made from the thief prefab by swapping GnomeWithInventory for
        // GnomeWithBroom. The new behaviour reuses the prefab's MoveTask and SearchByType and is
        // set never to repeat a target, and the animator is pointed at it.
        var broom = Host.GnomeThiefPrefab<GnomeWithInventory>();
        Object.DestroyImmediate(broom.GetComponent<GnomeWithInventory>());
        var brain = Host.Add<GnomeWithBroom>(broom, "TransformBehaviour", broom.GetComponent<MoveTask>(), "strategySearchTargets", broom.GetComponent<SearchTargets.SearchByType>(), "notRepeatTarget", true);
        Host.Set(broom.GetComponent<Torvalio.AnimatorsController.AnimationBySetInteger>(), "sourceBehaviour", brain);
        GameObject gnome = Host.SpawnGnome(broom, new Vector3(3, 0, 0));
        // After the broom gnome is gone, both candies must still lie on the location.
        Assert.True(Engine.Run(() => gnome == null, 10f));
        Assert.Equal((StateItem.onLocation, StateItem.onLocation), (first.StateItem, second.StateItem));

        GameObject jumperPrefab = Host.GnomeThiefPrefab<GnomeJumper>();
        jumperPrefab.layer = 9;
        var jumper = Host.SpawnGnome(jumperPrefab, new Vector3(3, 0, 0)).GetComponent<GnomeJumper>();
        int hits = 0;
        // The ground mask and a 10-unit ground distance let the jumper's MagnetToGround find the
        // ground from the top of a bounce.
        Host.Set(jumper, "maskGround", (LayerMask)1);
        jumper.GetComponent<MagnetToGround>().maxDistanceToGround = 10;
        ((UnityEngine.Events.UnityEvent)Host.Get(jumper, "OnHitGroundEvent")).AddListener(() => hits++);
        float top = 0;
        // The predicate only records the highest y. top starts at 0 and Max never lowers it, so
        // the predicate is never true and the run lasts the full 2 s.
        Engine.Run(() => (top = System.Math.Max(top, jumper.transform.position.y)) < 0, 2f);
        // The peak must lie between 0.5 and 5.5, with at least two ground hits in 2 s.
        Assert.InRange(top, 0.5f, 5.5f);
        Assert.True(hits >= 2);
        Object.Destroy(jumper.gameObject);

        var walker = Host.GnomeBody<GnomeRandomMove>("Walker");
        var fx = Host.Add<SomeAction.InstanceFx>(walker.gameObject, "fx", TypeParticleSystem.FxInjury);
        Host.Set(walker, "characterAction", Host.Action<GameAction.ExcuteSomeAction>(walker.gameObject, "someAction", fx, "timeAction", 0.2f));
        var mover = Host.SpawnGnome(walker.gameObject, new Vector3(0, 0, 0)).GetComponent<GnomeRandomMove>();
        var stops = new List<Vector3>();
        // The position is recorded each time the walker enters Action.
        mover.OnChange += s => { if (s == (int)GnomeState.Action) stops.Add(mover.transform.position); };
        Engine.Run(3f);
        // At least three stops in 3 s, each more than 1.2 units from the one before it.
        Assert.True(stops.Count >= 3);
        for (int i = 1; i < stops.Count; i++)
        {
            Assert.True(Vector3.Distance(stops[i], stops[i - 1]) > 1.2f);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_MoleDigsToFreeCellsTakesTheCandyOnItsCellAndGoesHome()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(-1, 0.25f, -1));
        GridSystem grid = Host.GnomeGrid();
        // A candy is placed on every grid cell, but only the one at (-1, 0, -1), under the scene's
        // candy, is left active.
        foreach (Cell cell in grid.cells)
        {
            Host.CandyAt(cell.position).gameObject.SetActive(cell.position == new Vector3(-1, 0, -1));
        }
        GameObject mole = Host.SpawnGnome(Host.GnomeMolePrefab().gameObject, Vector3.zero);
        var brain = mole.GetComponent<GnomeMole>();
        var states = new List<int>();
        brain.OnChange += states.Add;
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 8f));
        Assert.True(Engine.Run(() => mole == null, 4f));
        // The reported states must include takeItem, proving the mole took the candy itself.
        Assert.Contains((int)GnomeMole.AiMoleState.takeItem, states);

        // For the second mole, only the first two cells are free. It must still be gone within 6
        // s.
        for (int i = 0; i < grid.cells.Length; i++)
        {
            grid.cells[i].isFree = i < 2;
        }
        GameObject emptyHanded = Host.SpawnGnome(Host.GnomeMolePrefab().gameObject, Vector3.zero);
        Assert.True(Engine.Run(() => emptyHanded == null, 6f));
        Assert.Empty(Engine.Exceptions);
    }
}
