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
        var rise = Host.Add<MoveTask>(new GameObject("Rise"), "speed", 2f, "valueCompletedAction", 0.05f);
        rise.enabled = false;
        var summon = Host.Summoner<GameAction.SpawnSummon>(new Vector3(3, 0, 0), TypeBehaviourGnomes.Gnome_Invisable_Painter,
            "moveSummonTask", rise, "heightOfSummon", 2f, "timeAction", 5f, "fxSummon", TypeParticleSystem.FxInjury, "fxSummoner", TypeParticleSystem.FxMixJelly);
        Host.Set(summon, "pivotSummoner", summon.transform);
        var results = new List<bool>();

        summon.StartAction(results.Add);
        GameObject raised = GameObject.Find("Summon(Clone)");
        Assert.Equal(-2f, raised.transform.position.y, 3);
        Assert.False(raised.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.False(raised.GetComponentInChildren<MagnetToGround>().enabled);
        Assert.NotNull(GameObject.Find("FxMixJelly(Clone)"));
        Assert.True(Engine.Run(() => results.Count > 0, 2f));
        Engine.Run(5.5f);

        Assert.Equal(new[] { true }, results);
        Assert.Equal(new Vector3(3, 0, 2), raised.transform.position);
        Assert.True(raised.GetComponent<Impacts.ImpactReceived>().enabled);
        Assert.True(raised.GetComponentInChildren<MagnetToGround>().enabled);

        // its wait ends before the summon has risen: the rise still ends the action, once
        results.Clear();
        Host.Set(summon, "timeAction", 0.3f);
        summon.StartAction(results.Add);
        Engine.Run(2f);
        Assert.Equal(new[] { true }, results);
        Assert.Empty(Engine.Exceptions);
    }
}
