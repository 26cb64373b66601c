using UnityEngine;

/// <summary>
/// Снимает положительные или отрицательные эффекты с цели.
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/RemoveEffects")]
    public class SourceImpactRemoveEffects : SourceImpactsBase
    {
        /// <summary>
        /// Удалить отрицательные или положительные эффекты
        /// </summary>
        [SerializeField, Tooltip("Если выбрано то будут сняты отрицательные эффекты иначе положительные")]
        bool isRemoveBadEffects = true;

        protected override ImpactBase effekt
        {
            get
            {
                // Built for the target SendImpact is handling; GetComponent yields null if it has
                // no ImpactReceived.
                return new EffectRemoveEffects(currentTarget.target.GetComponent<ImpactReceived>(), currentTarget.target, isRemoveBadEffects);
            }
            set { base.effekt = value; }
        }
    }
}
