/*
 * Base for components that react to an initiative source: while enabled it listens to that
 * source's OnAction event, asks the search strategy for targets and hands them to the subclass's
 * ApplyAction.
 */
using UnityEngine;

public abstract class ApplyToTargetController : MonoBehaviour
{
    #region Settings
    [SerializeField]
    private InitiativeSourceBase initiative;
    [SerializeField]
    private GetTargetsAbstract strategySearchTargets;
    #endregion

    #region CallController
    /// <summary>
    /// Subclasses that override OnEnable or OnDisable must call the base, or the event subscription
    /// is not added or removed.
    /// </summary>
    protected virtual void OnEnable()
    {
        initiative.OnAction += TryApplyImpact;
    }

    protected virtual void OnDisable()
    {
        initiative.OnAction -= TryApplyImpact;
    }

    protected abstract void ApplyAction(params TargetInfo[] targets);
    #endregion

    void TryApplyImpact()
    {
        TargetInfo[] targets = strategySearchTargets.Find();
        // A null or empty result means there is nothing to act on, so ApplyAction is never called
        // with zero targets.
        if (targets!=null)
        {
            if (targets.Length > 0)
                ApplyAction(targets);
        }
    }
}
