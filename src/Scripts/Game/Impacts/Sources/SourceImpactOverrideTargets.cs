using UnityEngine;

/// <summary>
/// сканирует окружение на предмет новых целей взависимости от найденных применяет эффект
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/OverrideTargets")]
    public class SourceImpactOverrideTargets : SourceImpactsBase
    {
        [SerializeField]
        ActionToTargetsBase impact;
        [SerializeField]
        SearchTargets.SearchBase searchTargets;

        [ContextMenu("ApplyImpactToTargets")]
        public override bool ApplyImpactToTargets(params TargetInfo[] targets)
        {
            TargetInfo[] targetFind = searchTargets.Find();
            return impact.ApplyImpactToTargets(targetFind);
        }
    }
}
