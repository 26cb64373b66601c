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
}
