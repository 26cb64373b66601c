/*
 * Effect with no end of its own. Enter tells the target ApplyToDragable, and only Cancel ends it
 * by running Exit, which fires OnCompleteWork.
 */
using UnityEngine;

    namespace Impacts
    {
        public class EffectDragable : EffectStateAbstract
        {
            /// <summary>
            /// Always false, so Update never exits the effect on its own.
            /// </summary>
            protected override bool isCompleteWork { get => false; set { } }
            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyToDragable;

            public EffectDragable(GameObject newTarget) : base(newTarget)
            {
            }

            public override void Cancel()
            {
                Exit();
            }

            public override void Enter()
            {
                target.SendMessage(NamesMetodImpactToEnemy.ApplyToDragable.ToString());
            }

            public override void Upgrade(ImpactBase additionalEffect)
            {
            }
        }
    }
