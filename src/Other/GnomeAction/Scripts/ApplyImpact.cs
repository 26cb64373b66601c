/*
 * After reporting success, applies sourceImpact to the current target with a single TargetInfo
 * whose second value is 1.
 */
using UnityEngine;

namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/ApplyImpact")]

    public class ApplyImpact : ToTarget
    {
        [SerializeField]
        ActionToTargetsBase sourceImpact;

        protected override void ReturnSuccessAction()
        {
            // The callback runs before the impact is applied.
            base.ReturnSuccessAction();
            sourceImpact.ApplyImpactToTargets(new TargetInfo[] {new TargetInfo( Target ,1) });
        }
    }
}
