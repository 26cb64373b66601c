/*
 * Three-phase timed effect whose state changes go to the target's ApplyElectroShock, with start
 * and end phases of 0.48 and 0.18.
 */
using UnityEngine;

    namespace Impacts
    {
        public class EffectElectroShok : EffectByState
        {
            public EffectElectroShok(float _timeFull, GameObject _target) : base(_target, _timeFull)
            {
            }

            protected override float timeStartingState => 0.48f;
            protected override float timeEndingState => 0.18f;
            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyElectroShock;
        }
    }
