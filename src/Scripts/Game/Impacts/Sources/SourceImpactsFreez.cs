/*
 * An impact source that builds a caramel-freeze effect for the current target on every read of its
 * effect, lasting the inherited modificationTime.
 */
using UnityEngine;

/// <summary>
/// замораживает цель
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/CaramellFreez")]
    public class SourceImpactsFreez : SourceImpactSomeTime
    {
        protected override ImpactBase effekt
        {
            get
            {
                return new EffectCaramellFreez(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
