/*
 * Base for effects that last a set time. Each Update first lets the base check completion, and
 * only then adds game-time delta to timeElapsed. The effect therefore exits on the Update after
 * timeElapsed reaches TimeFull. Upgrade restarts the timer with the incoming effect's duration
 * when that outlasts the time left.
 */
using UnityEngine;


    namespace Impacts
    {
        public abstract class ImpactSomeTimes : EffectStateAbstract
        {
            protected float timeElapsed = 0;
            private float timeFull;

            public ImpactSomeTimes(GameObject _target, float _time) : base(_target)
            {
                TimeFull = _time;
            }


            protected virtual float TimeFull
            {
                get => timeFull;
                set
                {
                    timeFull = value;
                }
            }

            protected override bool isCompleteWork
            {
                get => timeElapsed >= TimeFull;
                // The setter is empty; completion comes only from the timer.
                set
                {
                }
            }

            public override void Update()
            {
                base.Update();
                if (!isCompleteWork)
                    timeElapsed += PauseManager.DeltaTime(TypeTime.GameTime);
            }
            public override void Upgrade(ImpactBase additionalEffect)
            {
                var _additionalEffect = additionalEffect as ImpactSomeTimes;
                // Example: full 5 with 4 elapsed leaves 1. An incoming duration of 3 is longer, so
                // the timer restarts with 3. An incoming 0.5 would change nothing.
                if (this.TimeFull - timeElapsed < _additionalEffect.TimeFull)
                {
                    TimeFull = _additionalEffect.timeFull;
                    timeElapsed = 0;
                }
            }
        }
    }
