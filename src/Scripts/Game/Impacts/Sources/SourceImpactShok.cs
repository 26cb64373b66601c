/*
 * An impact source that builds a fresh electric-shock effect for the current target each time its
 * effect is read, lasting the inherited modificationTime.
 */
using UnityEngine;

/// <summary>
/// управляет поведением при ударе электрошокером
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/ElectroShok")]
    public class SourceImpactShok : SourceImpactSomeTime
    {
        protected override ImpactBase effekt
        {
            get
            {
                return new EffectElectroShok(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
