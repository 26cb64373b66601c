using UnityEngine;

/// <summary>
/// Устанавливает щит, который может отражать или отражать воздействия для цели.
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/EffectsShield")]
    public class SourceImpactIgnogeImpacts : SourceImpactSomeTime
    {
        /// <summary>
        /// щит будет отражать положительные или отрицательные эффекты. По умолчанию плохие.
        /// </summary>
        [SerializeField, Tooltip("Щит будет отражать отрицательные эффекты или положительные")]
        bool isBad = true;

        protected override ImpactBase effekt
        {
            get
            {
                // isBad true shields from negative effects, false from positive ones. GetComponent
                // yields null if the target has no ImpactReceived.
                return new EffectShieldOfImpacts(modificationTime,
                                                  isBad, currentTarget.target.GetComponent<ImpactReceived>(),
                                                  currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
