/*
 * A one-shot action that shifts the target's world position by a fixed vector. It is identified as
 * the fan push or pull effect.
 */
using UnityEngine;
using System;

namespace Impacts
{
    [Serializable]
    public class EffectWindReplace : ImpactBase
    {
        Vector3 replace = Vector3.one;

        public EffectWindReplace(GameObject _target,Vector3 vectorReplace) : base(_target)
        {
            replace = vectorReplace;
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactAction;

        public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyReplaceFromFan;

        public override void Enter()
        {
            // The offset is added directly to the transform on each Enter, so repeated impacts add
            // up. Two impacts of (0, 0, 1) move the target 2 units along z.
            target.transform.position += replace;
        }
    }
}
