/*
 * An impact source that creates a new stun effect for the current target, using the inherited
 * modificationTime, on every read of its effect.
 */
using UnityEngine;

/// <summary>
/// оглушает цель
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Stun")]
    public class SourceImpactStun : SourceImpactSomeTime
    {
        protected override ImpactBase effekt
        {
            get
            {
                return new EffectsStun(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
