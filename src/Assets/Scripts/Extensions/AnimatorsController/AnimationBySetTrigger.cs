/*
 * Fires a trigger named after the state's decimal index on each controlled animator, so the
 * animators need triggers named "0", "1" and so on.
 */
using UnityEngine;

namespace Torvalio.AnimatorsController
{
    /// <summary>
    /// change state behaviour - set trigger
    /// </summary>
    [AddComponentMenu("Torvalio/AnimationController/SetTrigger")]
    public class AnimationBySetTrigger : AnimationByChangeState
    {
        /// <summary>
        /// Editor context-menu helper that fires the trigger "3" for testing.
        /// </summary>
        [ContextMenu("123")]
        void Sumulate()
        {
            ApplyChangeStateToAnimator(3);
        }

        protected override void ApplyChangeStateToAnimator(int newStateIndex)
        {
            ApplyChangeStateToAnimator(newStateIndex.ToString());
        }

        protected override void ApplyChangeStateToAnimator(string trigger)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetTrigger(trigger);
            }
        }
    }
}
