using UnityEngine;

namespace Impacts
{
    /// <summary>
    /// Воздействие на время: время действия меняется модификатором силы
    /// </summary>
    public abstract class SourceImpactSomeTime : SourceImpactsBase
    {
        [SerializeField, Tooltip("Время действия эффекта")]
        protected float time = 1f;

        protected float modificationTime
        {
            get { return time * coeffModifiationParametrs; }
        }
    }
}
