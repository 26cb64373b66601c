/*
 * Builds small gnome scenes through Host and runs single GameAction and SomeAction components
 * directly, to check their effects and how they report back. Actions are started with a
 * List<bool>.Add callback, so each test can count the reports and read their results. Components
 * are configured with name–value pairs passed to Host.Add, Host.Summoner or Host.Action. Some are
 * disabled, or built on inactive objects, so they do nothing until the test starts them. Time
 * advances through Engine.Run, and every test ends by checking that Engine.Exceptions is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GnomeActionsTests
{
    [Fact]
    public void E3_SpawnSummonRaisesItsSummonInertThenWakesItAndCallsBackOnce()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, -3));
        Host.SummonPrefab();
        // The rise mover is disabled so nothing moves until the summon action drives it.
        var rise = Host.Add<MoveTask>(new GameObject("Rise"), "speed", 2f, "valueCompletedAction", 0.05f);
        rise.enabled = false;
        var summon = Host.Summoner<GameAction.SpawnSummon>(new Vector3(3, 0, 0), TypeBehaviourGnomes.Gnome_Invisable_Painter,
            "moveSummonTask", rise, "heightOfSummon", 2f, "timeAction", 5f, "fxSummon", TypeParticleSystem.FxInjury, "fxSummoner", TypeParticleSystem.FxMixJelly);
        Host.Set(summon, "pivotSummoner", summon.transform);
        var results = new List<bool>();

        summon.StartAction(results.Add);
        GameObject raised = GameObject.Find("Summon(Clone)");
        // The summon appears 2 units below ground, which matches heightOfSummon. Impacts and
        // ground snapping are off while it rises.
        Assert.Equal(-2f, raised.transform.position.y, 3);
        Assert.False(raised.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.False(raised.GetComponentInChildren<MagnetToGround>().enabled);
        Assert.NotNull(GameObject.Find("FxMixJelly(Clone)"));
        // The callback arrives within 2 seconds. The further 5.5 seconds cover the 5-second
        // timeAction, so a late second report would show up here.
        Assert.True(Engine.Run(() => results.Count > 0, 2f));
        Engine.Run(5.5f);

        Assert.Equal(new[] { true }, results);
        // Once risen, the summon rests exactly at (3, 0, 2) with impacts and ground snapping
        // turned back on.
        Assert.Equal(new Vector3(3, 0, 2), raised.transform.position);
        Assert.True(raised.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.True(raised.GetComponentInChildren<MagnetToGround>().enabled);

        // its wait ends before the summon has risen: the rise still ends the action, once
        results.Clear();
        // The 0.3-second wait is shorter than the rise, yet exactly one report must still come.
        Host.Set(summon, "timeAction", 0.3f);
        summon.StartAction(results.Add);
        Engine.Run(2f);
        Assert.Equal(new[] { true }, results);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E3_ThrowObjHoldsItsSummonThenThrowsItFlying_JumpToTargetJumpsAndActsAfter()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, -3));
        DamageRecerver victim = Host.Victim(new Vector3(-3, 0, 4));
        Host.ThrownGnomePrefab(victim.gameObject);
        var thrower = Host.Summoner<GameAction.ThrowObj>(new Vector3(-3, 0, 0), TypeBehaviourGnomes.Gnome_Simple_Normal, "timeAction", 0.3f, "powerThrow", 500f);
        var results = new List<bool>();

        thrower.StartAction(results.Add);
        // The held summon is found under the thrower's root. Its MoveTask stays off while it is
        // held.
        var thrown = thrower.transform.root.GetComponentInChildren<GnomeWithInventory>();
        Assert.False(thrown.GetComponent<MoveTask>().enabled);
        // After 0.4 seconds, past the 0.3-second timeAction, the action has reported success once.
        // The summon is unparented and flying, with impact application off.
        Engine.Run(0.4f);
        Assert.Equal(new[] { true }, results);
        Assert.Null(thrown.transform.parent);
        Assert.Equal(GnomeState.Fly, thrown.State);
        Assert.False(thrown.GetComponentInChildren<ApplyImpactsController>().enabled);
        Engine.Run(0.3f);
        // Another 0.3 seconds of flight carry the summon past z = 2.5, towards the victim at z =
        // 4.
        Assert.True(thrown.transform.position.z > 2.5f);

        GameObject jumper = Host.SpawnGnome(Host.GnomeThiefWithStates(), new Vector3(3, 0, 0));
        var brain = jumper.GetComponent<GnomeWithInventory>();
        // The jumper's brain is disabled so it picks no actions of its own, yet the jump still
        // sets its state to Fly.
        brain.enabled = false;
        var fx = Host.Add<SomeAction.InstanceFx>(jumper, "fx", TypeParticleSystem.FxInjury);
        var jump = Host.Action<GameAction.JumpToTarget>(jumper, "gnome", brain, "actionAfterCompleteJump", fx, "flyState", jumper.GetComponentInChildren<EnemyFlyState>(), "timeStartingJump", 0.3f, "timeAction", 10f, "minDistance", 10f);
        // results already holds the throw's single true, so the jump's report is the second entry.
        jump.StartAction(victim.gameObject, results.Add);
        Assert.True(Engine.Run(() => brain.State == GnomeState.Fly, 0.5f));
        // The jumper lands within 1 unit of the victim. The follow-up fx then runs after the jump
        // completes.
        Assert.True(Engine.Run(() => Vector3.Distance(jumper.transform.position, victim.transform.position) < 1f, 2f));
        Assert.True(Engine.Run(() => results.Count == 2, 4f));
        Assert.True(results[1]);
        Assert.NotNull(GameObject.Find("FxInjury(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_ChameleonKillerPutsOnASkinAndAWeaponThenHits()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, -3));
        DamageRecerver victim = Host.Victim(new Vector3(0, 0, 2));
        GameObject gnome = Host.SpawnGnome(Host.ChameleonPrefab().gameObject, new Vector3(3, 0, 0));
        // One step lets the chameleon put on its skin and weapon.
        Engine.Step(0.02f);

        Transform skin = gnome.transform.Find("SkinMesh(Clone)");
        Assert.NotNull(skin.GetComponent<Animator>().runtimeAnimatorController);
        Transform weapon = gnome.transform.Find("Hand").GetChild(0);
        // The weapon may be either of the two meshes.
        Assert.Contains(weapon.name, new[] { "HammerMesh(Clone)", "BroomMesh(Clone)" });
        // Waits until the victim has lost some HP.
        Assert.True(Engine.Run(() => victim.coeffHp < 1f, 4f));
        // The skin's Animator "state" parameter mirrors the brain's current state.
        Assert.Equal((int)gnome.GetComponent<GnomeChameleonKiller>().State, skin.GetComponent<Animator>().GetInteger("state"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E5_FlyWithItemLiftsTheThiefWithItsCandyThenDropsBoth()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        GameObject gnome = Host.SpawnGnome(Host.GnomeThiefPrefab(), new Vector3(3, 0, 0));
        // The thief has to be holding the candy before the flight starts.
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        // The object is built inactive so its components can be configured before they run. It is
        // then parented to the gnome.
        GameObject after = Host.Inactive("FlyWithItem", gnome.transform.position);
        after.transform.SetParent(gnome.transform);
        var mover = Host.Add<MoveTask>(after, "speed", 20f, "valueCompletedAction", 0.1f);
        mover.enabled = false;
        var fly = Host.Add<SomeAction.FlyWithItem>(after, "fx", TypeParticleSystem.FxInjury, "mover", mover, "actionAfterFly", Host.Add<SomeAction.InstanceFx>(after, "fx", TypeParticleSystem.FxSmokeDeath));
        after.SetActive(true);
        var brain = gnome.GetComponent<GnomeWithInventory>();

        fly.Excute();
        // Excute puts the brain into FlyWithItem at once.
        Assert.Equal(GnomeState.FlyWithItem, brain.State);
        // The smoke fx comes from actionAfterFly and marks the end of the flight.
        Assert.True(Engine.Run(() => GameObject.Find("FxSmokeDeath(Clone)") != null, 2f));
        // At that point the gnome is about 20 units up and back in Fly, and the candy has been
        // dropped onto the location.
        Assert.InRange(gnome.transform.position.y, 19f, 20.1f);
        Assert.Equal(GnomeState.Fly, brain.State);
        Assert.Equal(StateItem.onLocation, candy.StateItem);
        Assert.Empty(Engine.Exceptions);
    }
}
