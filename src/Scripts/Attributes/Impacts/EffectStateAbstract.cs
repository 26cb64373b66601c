/*
 * Base for effects that end on a condition. Update checks isCompleteWork on each call and runs
 * Exit, which invokes OnCompleteWork. Exit fires again on every later Update while the condition
 * holds. Subclasses define how an incoming effect merges through Upgrade and how Cancel stops
 * them.
 */
using System;
using UnityEngine;
    namespace Impacts
    {

        public abstract class EffectStateAbstract : ImpactBase
        {
            public Action OnCompleteWork;
            public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectState;
            public EffectStateAbstract(GameObject _target) : base(_target)
            {
            }
            public abstract void Upgrade(ImpactBase additionalEffect);
            public abstract void Cancel();
            protected abstract bool isCompleteWork { get; set; }

            public virtual void Update()
            {
                if (isCompleteWork)
                {
                    Exit();
                }
            }

            protected virtual void Exit()
            {
                if (OnCompleteWork != null)
                {
                    OnCompleteWork();
                }
            }

            public virtual void OnDestroyTarget() { }
        }
    }
