/*
 * A trap that, after the base state handling, switches one assigned component off when the state
 * becomes Attack and back on when it becomes ReadyForAttack.
 */
using UnityEngine;

namespace Mechanism
{
    public class BoxerGlove : Trap
    {
        [SerializeField] private Behaviour disabledComponent;

        protected override void OnChangeState(MechanismState previousState, MechanismState currentState)
        {
            base.OnChangeState(previousState, currentState);

            if (currentState == MechanismState.Attack)
            {
                disabledComponent.enabled = false;
            }
            if (currentState == MechanismState.ReadyForAttack)
            {
                disabledComponent.enabled = true;
            }
        }
    }
}
