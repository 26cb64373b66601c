/// <summary>
/// Управляет преобразовнием элементов урона стать тенью
/// </summary>
namespace Impacts
{
    [UnityEngine.AddComponentMenu("Torvalio/Impacts/Received/ForShadow")]
    public class ImpactReceivedOfShadow : ImpactReceived
    {
        protected override bool TryApplyImpact(ImpactBase impact)
        {
            // A freeze impact is replaced by a huge negative hp change (-1e9) on this object and
            // handed to the base handler. It is reported as applied whatever the base returns.
            if (impact.nameTargetMetod == NamesMetodImpactToEnemy.ApplyFreez)
            {
                EffectChangeCurrentHp effectDestroy = new EffectChangeCurrentHp(gameObject, -1e9f, TypeDamage.none);
                base.TryApplyImpact(effectDestroy);
                return true;
            }
            else return base.TryApplyImpact(impact);
        }
    }
}
