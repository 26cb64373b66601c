/*
 * An impact source that builds a new pig-conversion effect for the current target whenever its
 * effect is read, lasting the inherited modificationTime.
 */
using UnityEngine;

/// <summary>
/// преобразовывает цель в свинку
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/ConvertToPig")]
    public class SourceImpactsConvertToPig : SourceImpactSomeTime
    {
        protected override ImpactBase effekt
        {
            get
            {
                return new EffectConvertToPig(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
