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
}
