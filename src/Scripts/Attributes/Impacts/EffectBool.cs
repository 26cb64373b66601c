/*
 * On/off effect. Enter sends true through SendMessage to the target method named by
 * nameTargetMetod; Exit, after the completion callback, and Cancel both send false.
 */
using UnityEngine;

    namespace Impacts
    {
        [System.Serializable]
        public abstract class EffectBool : ImpactSomeTimes
        {
            public EffectBool(GameObject _target, float _time) : base(_target, _time)
            {
            }

            public override void Enter()
            {
                Apply(true);
            }

            protected override void Exit()
            {
                base.Exit();
                Apply(false);
            }
            public override void Cancel()
            {
                Apply(false);
            }

            protected virtual void Apply(bool value)
            {
                // The enum member's name is used as the method name, so it must match a method on
                // the target.
                target.SendMessage(nameTargetMetod.ToString(), value);
            }
        }
    }
