/*
 * An impact source that shifts the current target along the line between it and the source, by one
 * frame's worth of distance per hit.
 */
using UnityEngine;

/// <summary>
/// перемещает обьект-цель относительно источника воздействия
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Replace")]
    public class SourceImpactsFanReplace : SourceImpactsBase
    {
        [SerializeField]
        private TypeDirectionByTarget vectorType;

        [SerializeField]
        private float speedByMetrPerSecond = 1;

        private float currentSpeedByMetrPerSecond
        {
            get
            {
                return currentTarget.powerCoeff * speedByMetrPerSecond;
            }
        }

        protected override ImpactBase effekt
        {
            get
            {
                // FromFanSource pushes the target away from the source; any other value pulls it
                // toward the source.
                Vector3 targetDirection = vectorType == TypeDirectionByTarget.FromFanSource ? currentTarget.target.transform.position - transform.position :  transform.position - currentTarget.target.transform.position;
                // Distance per call is speed × powerCoeff × deltaTime × coefficient. At 1 m/s and
                // 60 fps that is about 0.017 m, so steady motion needs an application every frame.
                Vector3 moveReplace = targetDirection.normalized * currentSpeedByMetrPerSecond * Time.deltaTime * coeffModifiationParametrs;
                return new EffectWindReplace(currentTarget.target, moveReplace);
            }
            set { base.effekt = value; }
        }
    }
}
