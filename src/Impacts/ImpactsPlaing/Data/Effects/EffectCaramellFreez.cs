/*
 * A freeze effect held for a set time on a target. It is an EffectBool that ImpactReceived treats
 * as an exclusive effect state, identified as ApplyFreez.
 */
using Torvalio;
using System;
using UnityEngine;

namespace Impacts
{
    [Serializable]
    public class EffectCaramellFreez : EffectBool
    {
        /// <summary>
        /// The arguments are passed on to the base constructor in its (target, time) order.
        /// </summary>
        public EffectCaramellFreez(float _time, GameObject _target) : base(_target, _time)
        {
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectState;

        public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyFreez;
    }
}
