/*
 * A timed "turn into a harmless animal" effect. It is an EffectBool that takes the single
 * effect-state slot in ImpactReceived, identified as ApplyConvertToPig.
 */
using Torvalio;
using System;
using UnityEngine;

namespace Impacts
{
    [Serializable]
    public class EffectConvertToPig : EffectBool
    {
        /// <summary>
        /// The arguments are reordered to the base constructor's (target, time) order.
        /// </summary>
        public EffectConvertToPig(float _time, GameObject _target) : base(_target,_time)
        {
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectState;

        public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyConvertToPig;
    }
}
