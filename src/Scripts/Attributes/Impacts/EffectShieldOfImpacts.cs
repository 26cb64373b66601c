/*
 * Timed immunity that sets one of ImpactReceived's ignore flags, for bad or for good impacts
 * depending on isBad. The flag is set on Enter and set back on Exit or Cancel to the value saved
 * at Enter. Nothing is sent to the target; its name only labels the effect kind.
 */
using UnityEngine;

    namespace Impacts
    {
        [System.Serializable]
        public class EffectShieldOfImpacts : ImpactSomeTimes
        {
            private ImpactReceived impactReceived;
            /// <summary>
            /// Saved at Enter so that a flag which was already true stays true after the shield
            /// ends.
            /// </summary>
            private bool previousValueIgnoreApplyImpacts;
            private bool isBad = true;
            public EffectShieldOfImpacts(float _time, bool _isBad, ImpactReceived _impactReceived, GameObject _target) : base(_target, _time)
            {
                this.isBad = _isBad;
                this.impactReceived = _impactReceived;
            }

            public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectChangeParamerts;
            public override NamesMetodImpactToEnemy nameTargetMetod
            {
                get
                {
                    if (isBad)
                        return NamesMetodImpactToEnemy.ApplyImmunityBadEffects;
                    else
                        return NamesMetodImpactToEnemy.ApplyImmunityGoodEffects;
                }
            }
            /// <summary>
            /// isBad picks which of the two ImpactReceived flags this shield reads and writes.
            /// </summary>
            private bool ignoreApplyImpactsInTarget
            {
                get
                {
                    return (isBad) ? impactReceived.ignoreBadImpacts : impactReceived.ignoreGoodImpacts;
                }
                set
                {
                    if (isBad)
                    {
                        impactReceived.ignoreBadImpacts = value;
                    }
                    else
                    {
                        impactReceived.ignoreGoodImpacts = value;
                    }
                }
            }

            public override void Enter()
            {
                this.previousValueIgnoreApplyImpacts = ignoreApplyImpactsInTarget;
                ignoreApplyImpactsInTarget = true;
            }

            protected override void Exit()
            {
                // The flag is restored before the completion callback, so code that runs in the
                // callback already sees the old value.
                RemoveEffect();
                base.Exit();
            }
            private void RemoveEffect()
            {
                ignoreApplyImpactsInTarget = previousValueIgnoreApplyImpacts;
            }
            public override void Cancel()
            {
                RemoveEffect();
            }
        }
    }
