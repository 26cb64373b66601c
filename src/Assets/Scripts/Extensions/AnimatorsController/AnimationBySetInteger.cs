/*
 * Mirrors every state index into the "state" integer parameter of each controlled animator.
 */
using UnityEngine;

namespace Torvalio.AnimatorsController
{
    /// <summary>
    /// change state behaviour - set integer
    /// </summary>
    [AddComponentMenu("Torvalio/AnimationController/SetInteger")]
    public class AnimationBySetInteger : AnimationByChangeState
    {
        /// <summary>
        /// The string is parsed as an integer, so a non-numeric trigger throws a FormatException.
        /// </summary>
        protected override void ApplyChangeStateToAnimator(string trigger)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetInteger("state", int.Parse(trigger));
            }
        }

        protected override void ApplyChangeStateToAnimator(int newStateIndex)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetInteger("state", newStateIndex);
            }
        }
    }
}
