/*
 * Passes the whole array of found targets to the configured impact source in a single call.
 */
using UnityEngine;

public class ApplyImpactsController:ApplyToTargetController
{
    #region Settings
    [SerializeField]
    private ActionToTargetsBase sourceImpacts;
    #endregion

    #region BaseOverrifable
    protected override void ApplyAction(params TargetInfo[] targets)
    {
        sourceImpacts.ApplyImpactToTargets(targets);
    }
    #endregion
}
