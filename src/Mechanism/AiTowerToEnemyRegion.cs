/*
 * Tower whose attack switches enabledComponent on for the attack time; pausing turns it off, and
 * resuming restores whatever it was before.
 */
using UnityEngine;

namespace Mechanism
{
    public class AiTowerToEnemyRegion : AiTower
    {
        [SerializeField]
        MonoBehaviour enabledComponent;
        bool previousPausedState;

        protected override void Attack()
        {
            base.Attack();
            // Enabled after base.Attack, because the state change there resumes behaviour and
            // writes previousPausedState into the component.
            enabledComponent.enabled = true;
        }

        protected override void OnCompleteAttack()
        {
            // Cleared before base.OnCompleteAttack, whose switch to Reload restores
            // previousPausedState; a leftover true would turn the component back on.
            previousPausedState = false;
            base.OnCompleteAttack();
            enabledComponent.enabled = false;
        }

        protected override void ApplyPauseToBehaviour()
        {
            base.ApplyPauseToBehaviour();
            previousPausedState = enabledComponent.enabled;
            enabledComponent.enabled = false;
        }

        protected override void RemovePauseFromBehaviour()
        {
            base.RemovePauseFromBehaviour();
            enabledComponent.enabled = previousPausedState;
        }
    }
}
