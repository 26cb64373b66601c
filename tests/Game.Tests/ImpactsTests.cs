using System.Collections.Generic;
using Impacts;
using Mechanism;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class ImpactsTests
{
    static void Battle()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Host.BattleObjects();
        Engine.Step(0.02f);
    }

    /// <summary>A gnome as the impacts reach it: the impact receiver and the hp receiver, registered as an enemy.</summary>
    static GameObject Gnome(Vector3 position, params object[] receivedFields)
    {
        GameObject gnome = Host.Inactive("Gnome", position);
        gnome.AddComponent<BoxCollider>();
        Host.Add<ImpactReceived>(gnome, receivedFields);
        Host.Add<DamageRecerver>(gnome, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent(), "destroyAfterDeath", true);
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

    static object State(GameObject target)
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
        GameObject gnome = Gnome(new Vector3(1, 0, 1), "resistanceHitDamage", 0.5f);
        var damage = Source<SourceImpactsDamage>("typeDamage", TypeDamage.colliderHit, "valueChangeHp", -4f);
        var stun = Source<SourceImpactStun>("time", 1.5f);
        var freez = Source<SourceImpactsFreez>("time", 1f);
        var shock = Source<SourceImpactShok>("time", 1f);

        Assert.True(damage.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.Equal(0.8f, gnome.GetComponent<DamageRecerver>().coeffHp, 3);
        Assert.True(stun.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectsStun>(State(gnome));
        Assert.True(freez.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectCaramellFreez>(State(gnome));
        Assert.False(stun.ApplyImpactToTargets(new TargetInfo(gnome)));

        Engine.Run(1.2f, 0.05f);
        Assert.Null(State(gnome));
        Assert.True(shock.ApplyImpactToTargets(new TargetInfo(gnome)));
        Assert.IsType<EffectElectroShok>(State(gnome));
        Assert.Empty(Engine.Exceptions);
    }
}
