/*
 * Base for animator controllers driven by a state source. Awake resolves an I_StateOfBehaviour
 * from sourceBehaviour, or, if that component doesn't implement it, from any component found on
 * the same GameObject. While enabled, each OnChange state index is forwarded to a subclass's
 * ApplyChangeStateToAnimator.
 */
using UnityEngine;
using Torvalio;

namespace Torvalio.AnimatorsController
{
    public abstract class AnimationByChangeState : AnimatorsController
    {
        private I_StateOfBehaviour iChangeState;

        protected abstract void ApplyChangeStateToAnimator(int newStateIndex);
        protected abstract void ApplyChangeStateToAnimator(string trigger);

        protected override void Awake()
        {
			base.Awake ();

            if (sourceBehaviour == null)
            {
                Debug.LogError("не назначен sourceBehaviour");
            }
            else if (sourceBehaviour is I_StateOfBehaviour)
            {
                iChangeState = sourceBehaviour as I_StateOfBehaviour;
            }
            else
            {
                Debug.LogError("sourceBehaviour не реализует интерфейс IChangeState, необходимо реализовать интерфейс или изменить sourceBehaviour");
                // Falls back to searching this GameObject, so a wrongly assigned source can still
                // work if the interface exists here.
                iChangeState = gameObject.GetInterface<I_StateOfBehaviour>();
            }

            if (iChangeState == null)
            {
                Debug.LogError("не найден iChangeState");
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscription lasts only while enabled; OnDisable removes the same handler.
            iChangeState.OnChange += TryApplyChangeStateToAnimator;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            iChangeState.OnChange -= TryApplyChangeStateToAnimator;
        }

        private void TryApplyChangeStateToAnimator(int newStateIndex)
        {
            ApplyChangeStateToAnimator(newStateIndex);
        }
    }
}
