/*
 * An impact source whose effect is a new destroy effect for the current target, built fresh on
 * each read of the effect property.
 */
using UnityEngine;

/// <summary>
/// управляет уничтожением обьекта - цели
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Destroy")]
    public class SourceImpactsDestroy : SourceImpactsBase
    {
        protected override ImpactBase effekt
        {
            get
            {
                return new EffectDestroy(currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
