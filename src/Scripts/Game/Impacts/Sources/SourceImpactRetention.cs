using UnityEngine;

/// <summary>
/// вызывает эффект удержания у цели, невозможность обьекта двигаться
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Retention")]
    public class SourceImpactRetention : SourceImpactSomeTime
    {
        protected override ImpactBase effekt
        {
            get
            {
                // A new effect per target, lasting modificationTime.
                return new EffectRetention(modificationTime, currentTarget.target);
            }
            set { base.effekt = value; }
        }
    }
}
