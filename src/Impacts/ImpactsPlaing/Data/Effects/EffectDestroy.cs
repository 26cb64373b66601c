/*
 * An instant destroy action. Enter looks up the target's IReceivedImpactMechanism and calls
 * ApplyDestroy on it, so the receiver decides how destruction happens.
 */
using Torvalio;
using UnityEngine;

namespace Impacts
{
    public class EffectDestroy : ImpactBase
    {
        IReceivedImpactMechanism iReceivedImpact;
        public EffectDestroy(GameObject newTarget) : base(newTarget)
        {
        }

        public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.Destroy;

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactAction;

        public override void Enter()
        {
            // The lookup runs on every Enter, so the field only holds the most recent result.
            iReceivedImpact = target.GetInterface<IReceivedImpactMechanism>();
            iReceivedImpact.ApplyDestroy();
        }
    }
}
