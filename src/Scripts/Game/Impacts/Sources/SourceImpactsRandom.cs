using UnityEngine;

/// <summary>
/// Воздействует на цель случайным образом. Выбирает из представленных источников воздействия тот, который будет использован.
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Random")]
    public class SourceImpactsRandom : SourceImpactsBase
    {
        [SerializeField]
        ActionToTargetsBase[] sources;

        public override bool ApplyImpactToTargets(params TargetInfo[] targets)
        {
            // The upper bound is excluded, so the index is always valid; an empty array throws.
            // The result is true whatever the chosen source reports.
            int index = Random.Range(0, sources.Length);
            sources[index].ApplyImpactToTargets(targets);
            return true;
        }
    }
}
