/*
 * Behaves like the trigger controller, but lets configured states fire chosen trigger names
 * instead of the index string. Each override entry picks its trigger by one of three modes:
 * cycling in order, choosing at random, or mapping a progress value onto the list. States with no
 * entry fall back to the plain index trigger.
 */
using System.Linq;
using UnityEngine;

namespace Torvalio.AnimatorsController
{
    /// <summary>
    /// change state behaviour - set trigger - + override states
    /// </summary>
    [AddComponentMenu("Torvalio/AnimationController/SetTriggerOverride")]
    public class AnimationBySetTriggerOverride : AnimationBySetTrigger
    {
        [SerializeField] private OverrideStateOptions[] overridesOfState;

        protected override void ApplyChangeStateToAnimator(int newStateIndex)
        {
            // If several entries share the state, each one fires its own trigger.
            var hasOverridesState = overridesOfState.Any(a => a.state == newStateIndex);

            if (hasOverridesState)
            {
                for (int i = 0; i < overridesOfState.Length; i++)
                {
                    var triggerOptions = overridesOfState[i];
                    if (triggerOptions.state != newStateIndex) continue;
                    var GettedTrigger = triggerOptions.GetTrigger();
                    base.ApplyChangeStateToAnimator(GettedTrigger);
                }
            }
            else
            {
                base.ApplyChangeStateToAnimator(newStateIndex);
            }
        }

        [System.Serializable]
        public class OverrideStateOptions
        {
            [SerializeField] TypeChoicesOverride type;
            public int state;

            /// <summary>
            /// Not serialized, so the cycling position starts at 0 each session and is kept per
            /// entry.
            /// </summary>
            int indexSelectedTriger;
            [SerializeField] private Behaviour sourceProgress;
            /// <summary>
            /// At least one trigger is required, since triggers[0] is read before any mode is
            /// applied.
            /// </summary>
            [SerializeField] private string[] triggers = new string[] { "0" };

            public string GetTrigger()
            {
                string returned = triggers[0];

                switch (type)
                {
                    case TypeChoicesOverride.successively:
                        // With triggers A,B,C, successive calls return A, B, C, A, ….
                        returned = triggers[indexSelectedTriger];

                        indexSelectedTriger++;

                        if (indexSelectedTriger >= triggers.Length)
                        {
                            indexSelectedTriger = 0;
                        }

                        break;
                    case TypeChoicesOverride.random:
                        // The integer overload of Random.Range excludes its maximum, so every
                        // index from 0 to Length-1 is possible.
                        returned = triggers[Random.Range(0, triggers.Length)];
                        break;
                    case TypeChoicesOverride.progress:

                        if (sourceProgress != null && sourceProgress is IProgress)
                        {
                            var progress = sourceProgress as IProgress;
                            // Progress is clamped to 0..1 and mapped with a ceiling. With 4
                            // triggers, p=0.4 gives ceil(1.2)=2, so triggers[2] fires; p=0 gives
                            // index 0 and p=1 gives index 3.
                            var valueProgress = Mathf.Clamp01(progress.Progress);

                            var lengthMaxArray =  triggers.Length - 1;
                            var indexInt = Mathf.CeilToInt(valueProgress * lengthMaxArray);

                            returned = triggers[indexInt];

                        }
                        else
                        {
                            // Without an IProgress source, the first trigger set at the start of
                            // the method is returned.
                            Debug.LogWarning("нет источника IProgress");
                        }

                        break;
                    default:
                        break;
                }

                return returned;
            }
        }

        public enum TypeChoicesOverride
        {
            successively,
            random,
            progress
        }
    }
}
