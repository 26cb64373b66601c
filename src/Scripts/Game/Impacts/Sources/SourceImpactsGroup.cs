using UnityEngine;

/// <summary>
/// Управляет группой воздействия. Вызывает все доступные воздействия с последовательностью работы снизу вверх.
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Group")]
    public class SourceImpactsGroup : ActionToTargetsBase
    {
        [SerializeField]
        private ActionToTargetsBase[] sources;

        /// <summary>
        /// отправляет ударную волну для воздействия в каждой цели.
        /// </summary>
        public override bool ApplyImpactToTargets(params TargetInfo[] targets)
        {
            // Each source gets the stored Targets, not the raw array.
            SetTargets(targets);
            int count = 0;
            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i].ApplyImpactToTargets(Targets))
                    count++;
            }            
            // True only if every source succeeded; all are still called after a failure, and an
            // empty array gives true.
            bool success = count == sources.Length;
            return success;
        }
    }
}
