/*
 * A one-shot action that clears either all bad or all good effects from a given ImpactReceived.
 * Its flag chooses both the identifier that receivers filter on and which removal method Enter
 * calls.
 */
using System;
using UnityEngine;

namespace Impacts
{
    [Serializable]
    public class EffectRemoveEffects : ImpactBase
    {
        /// <summary>
        /// Comes from the constructor rather than being looked up from target, so it may belong to
        /// a different object than target.
        /// </summary>
        private ImpactReceived impactReceived;
        private bool isRemoveBadEffects;

        public EffectRemoveEffects(ImpactReceived _impactReceived, GameObject _target, bool isBad) : base(_target)
        {
            impactReceived = _impactReceived;
            isRemoveBadEffects = isBad;
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactAction;

        public override NamesMetodImpactToEnemy nameTargetMetod
        {
            get
            {
                // ImpactReceived lists ApplyRemoveBadEffects as a good impact.
                // ApplyRemoveGoodEffects is in neither its good nor its bad list, so only its own
                // ignore flag can block it.
                if (isRemoveBadEffects)
                {
                    return NamesMetodImpactToEnemy.ApplyRemoveBadEffects;
                }
                else
                {
                    return NamesMetodImpactToEnemy.ApplyRemoveGoodEffects;
                }
            }
        }

        public override void Enter()
        {
            if (isRemoveBadEffects)
            {
                impactReceived.RemoveBadEffects();
            }
            else
            {
                impactReceived.RemoveGoodEffects();
            }
        }
    }
}
