/*
 * An impact source that makes the current target flee from a fear source, which is this object
 * unless _sourceFear is set, out to a distance scaled by target power.
 */
using UnityEngine;

/// <summary>
/// наносит атаку страха - обьект начинает убегать от источника
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Fear")]
    public class SourceImpactsFear : SourceImpactsBase
    {
        [SerializeField]
        private float distanceSafe = 5;

        [SerializeField]
        private GameObject _sourceFear;

        private float currentDistanceEffect
        {
            // For example, distanceSafe 5, powerCoeff 0.4 and coefficient 1 give a distance of 2.
            get { return currentTarget.powerCoeff * distanceSafe * coeffModifiationParametrs; }
        }

        protected override ImpactBase effekt
        {
            get
            {
                GameObject sourceFear = (_sourceFear != null) ? _sourceFear : gameObject;
                return new EffectFear(sourceFear, currentDistanceEffect, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
