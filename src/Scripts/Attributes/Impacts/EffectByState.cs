/*
 * Splits a timed effect into start, loop and end phases and reports the phase number to the target
 * via SendMessage. Phase lengths come from overridable properties; the loop length is the
 * requested time minus the two fixed phases, clamped at 0. Each Update maps elapsed time to a
 * state through threshold times. State 1 means starting, 2 looping, 3 ending and 4 finished. The
 * total of the three phases replaces the stored duration for completion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    namespace Impacts
    {
        public abstract class EffectByState : ImpactSomeTimes
        {
            protected float timeLoopState;
            private int state;


            public EffectByState(GameObject _target, float _time) : base(_target, _time)
            {
                // These virtual reads run inside the constructor. Subclasses that return constants
                // supply their values here.
                _time -= this.timeStartingState;
                _time -= this.timeEndingState;
                if (_time < 0)
                {
                    Debug.LogError($"заданное время слишком мало, установлено минимальное время равное -{(this.timeStartingState + this.timeEndingState).ToString()}секунд");
                    _time = 0;
                }
                this.timeLoopState = _time;
            }

            protected virtual float timeStartingState { get; set; }
            protected virtual float timeEndingState { get; set; }

            /// <summary>
            /// The target is notified only when the state actually changes, so each phase is sent
            /// once.
            /// </summary>
            public int State
            {
                get => state;
                set
                {
                    if (state != value)
                    {
                        state = value;
                        SendCommandToTarget(value);
                    }
                }
            }
            protected Dictionary<int, float> DictStateTime
            {
                get
                {
                    Dictionary<int, float> stateTimes = new Dictionary<int, float>();
                    stateTimes.Add(2, timeStartingState);
                    // Example with 0.26 start, 0.432 end and a requested 2: the loop is 1.308. The
                    // thresholds are 2 at 0.26, 3 at 1.568 and 4 at 2.0.
                    stateTimes.Add(3, timeStartingState + timeLoopState);
                    stateTimes.Add(4, timeStartingState + timeLoopState + timeEndingState);
                    return stateTimes;
                }

            }

            protected override float TimeFull
            {
                get
                {
                    // The getter ignores the value stored through the setter, so ImpactSomeTimes'
                    // constructor assignment has no effect on completion time.
                    return timeStartingState + timeLoopState + timeEndingState;
                }
                set
                {
                    base.TimeFull = value;
                }

            }

            public override void Enter()
            {
                State = 1;
            }
            public override void Update()
            {
                base.Update();
                // Entries are added in ascending threshold order, so this finds the latest
                // threshold already passed. With the numbers above, an elapsed time of 1.0 gives
                // state 2. Before 0.26 nothing matches, the default pair has value 0, and the
                // state stays 1.
                var state = DictStateTime.LastOrDefault(a => a.Value <= timeElapsed);
                if (state.Value > 0)
                {
                    State = state.Key;
                }
                else
                {
                    State = 1;
                }

            }

            public override void Upgrade(ImpactBase additionalEffect)
            {
                // Only an effect that is already looping is extended, by rewinding to the start of
                // the loop. The incoming effect's duration is not taken.
                if (State == 2)
                {
                    timeElapsed = DictStateTime[2];
                }

            }

            public override void Cancel()
            {
                // Jumps straight to the finished state, which tells the target to stop without
                // playing the ending phase by time.
                State = 4;
            }

            protected void SendCommandToTarget(int _state)
            {
                target.SendMessage(nameTargetMetod.ToString(), _state);
            }
        }
    }
