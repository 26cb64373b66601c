/*
 * When the base controller fires, starts the configured target action once for each found target,
 * passing that target's object and a completion callback.
 */
using UnityEngine;

public class ApplyActionController :ApplyToTargetController
{
    #region Settings
    [SerializeField]
    private GameAction.ToTarget action;
    #endregion

    #region BaseOverrifable
    protected override void ApplyAction(params TargetInfo[] targets)
    {
        foreach (var target in targets)
        {
            action.StartAction(target.target, onCompleteAction);
        }
    }

    private void onCompleteAction(bool success)
    {
        
    }
    #endregion
}
