/*
 * An impact source that creates a new injury effect on the current target each time its effect is
 * read, lasting the inherited modificationTime.
 */
using UnityEngine;

/// <summary>
/// управляет причинением урона цели.
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Injury")]
    public class SourceImpactsInjury : SourceImpactSomeTime
    {

        protected override ImpactBase effekt
        {
            get
            {
                return new EffectInjury(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
