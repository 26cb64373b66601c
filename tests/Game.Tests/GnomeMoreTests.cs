using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GnomeMoreTests
{
    [Fact]
    public void E2_ExcuteActionInLocationActsItsCountThenLeavesIntoDarkness()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, 3));
        var prefab = Host.GnomeBody<GnomeExcuteActionInLocation>("GnomeExcute");
        var fx = Host.Add<SomeAction.InstanceFx>(prefab.gameObject, "fx", TypeParticleSystem.FxInjury);
        Host.Set(prefab, "characterAction", Host.Action<GameAction.ExcuteSomeAction>(prefab.gameObject, "someAction", fx, "timeAction", 0.2f));
        Host.Set(prefab, "timeReload", 0.3f);
        GameObject gnome = Host.SpawnGnome(prefab.gameObject, new Vector3(8, 0, 0));
        int actions = 0;
        gnome.GetComponent<GnomeExcuteActionInLocation>().OnChange += s => actions += s == (int)GnomeState.Action ? 1 : 0;

        Assert.True(Engine.Run(() => gnome == null, 8f));
        Assert.Equal(3, actions);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E2_E3_MageStopsAtItsRangeLaunchesProjectilesWhileItSeesItemsThenLeaves()
    {
        Host.GnomeKindsScene(new Vector3(0, 0.25f, 3));
        DamageRecerver victim = Host.Victim(new Vector3(-4, 0, 3));
        var flask = new GameObject("Flask");
        flask.tag = TypeTags.Flask.ToString();
        GameObject gnome = Host.SpawnGnome(Host.GnomeMagePrefab(), new Vector3(3, 0, -1));
        var brain = gnome.GetComponent<GnomeMageItems>();

        Assert.True(Engine.Run(() => brain.State == GnomeState.Action, 3f));
        Assert.InRange(Vector3.Distance(gnome.transform.position, victim.transform.position), 5f, 5.6f);
        Assert.True(Engine.Run(() => brain.State == GnomeState.Idle, 1f));
        Assert.NotNull(Object.FindObjectOfType<ProjectileHoming>());
        Assert.True(Engine.Run(() => victim.coeffHp < 0.7f, 4f));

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
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 3f));
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCart, 1f));

        var danger = Host.Inactive("Danger", gnome.transform.position + Vector3.forward);
        danger.tag = TypeTags.Mechanism.ToString();
        danger.SetActive(true);
        Assert.True(Engine.Run(() => brain.State == GnomeState.BlockedShield, 0.5f));
        Vector3 blocked = gnome.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(blocked, gnome.transform.position);
        danger.SetActive(false);
        Assert.True(Engine.Run(() => brain.State == GnomeState.MoveWithCart, 1f));

        shield.GetComponent<Impacts.ImpactReceived>().ApplyImpacts(new Impacts.EffectFly(shield.gameObject, Vector3.up * 100));
        Assert.Null(shield.transform.parent);
        Assert.True(shield.GetComponent<MagnetToGround>().enabled);
        danger.transform.position = gnome.transform.position;
        danger.SetActive(true);
        Engine.Run(0.5f);
        Assert.NotEqual(GnomeState.BlockedShield, brain.State);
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
        Engine.Step(0.02f);
        Assert.Equal((GnomeState.FlyWithBalls, 4f), (brain.State, gnome.transform.position.y));
        Assert.False(gnome.GetComponent<Impacts.ImpactReceived>().enabled);

        Assert.True(Engine.Run(() => brain.State == GnomeState.Fly, 3f));
        Assert.Null(balls.parent);
        Assert.True(gnome.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.True(Engine.Run(() => balls == null, 2f));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 6f));
        Assert.True(gnome.transform.position.y < 0.5f);
        Assert.Empty(Engine.Exceptions);
    }
}
