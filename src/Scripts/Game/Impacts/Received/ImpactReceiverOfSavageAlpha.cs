using UnityEngine;

namespace Impacts
{
    /// <summary>
    /// Управляет поведением элементов к воздействию для вождя дикарей, AI = SavageAlpha
    /// </summary>
    [AddComponentMenu("Torvalio/Impacts/Received/ForSavageAlpha")]
    public class ImpactReceiverOfSavageAlpha : ImpactReceived
    {
        [SerializeField]
        private MonoBehaviour flyState;

        protected override bool TryApplyImpact(ImpactBase impact)
        {
            // While the flight state is on, a ragdoll impact is replaced by a zero-force EffectFly
            // so the flight handles it; other impacts pass unchanged.
            if (flyState.enabled)
            {
                if (impact.nameTargetMetod == NamesMetodImpactToEnemy.ApplyRagdool)   //если он в полете обрабатываем в FlyState
                    return base.TryApplyImpact(new EffectFly(gameObject, Vector3.zero));
                else
                    return base.TryApplyImpact(impact);
            }
            else return base.TryApplyImpact(impact);
        }
    }
}
