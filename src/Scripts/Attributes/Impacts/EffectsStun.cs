/*
 * Three-phase timed stun reported to the target's ApplyStun, with start and end phases of 0.26 and
 * 0.432.
 */
using UnityEngine;

    namespace Impacts
    {
        public class EffectsStun : EffectByState
        {
            public EffectsStun(float _timeFull, GameObject _target) : base(_target, _timeFull)
            {
            }

            protected override float timeStartingState => 0.26f;
            protected override float timeEndingState => 0.432f;
            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyStun;


        }
    }
