/*
 * Timed on/off effect that sends true, then false, to the target's ApplyRetention, with duration
 * refreshes following the ImpactSomeTimes rule.
 */
using UnityEngine;

    namespace Impacts
    {
        [System.Serializable]
        public class EffectRetention : EffectBool
        {


            public EffectRetention(float _time, GameObject _target) : base(_target, _time)
            {
            }


            public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectChangeParamerts;
            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyRetention;
        }

    }
