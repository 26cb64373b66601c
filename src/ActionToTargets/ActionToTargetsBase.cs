/*
 * Abstract base component for actions that apply an impact to targets; ApplyPowerModImpact stores
 * a power coefficient, 1 by default, for subclasses to read.
 */
using UnityEngine;

public abstract class ActionToTargetsBase : MonoBehaviour
{
    protected TargetInfo[] Targets;
    protected float coeffModifiationParametrs = 1;

    public abstract bool ApplyImpactToTargets(params TargetInfo[] targets);

    public virtual void ApplyPowerModImpact(float _coeffModifiationParametrs)
    {
        this.coeffModifiationParametrs = _coeffModifiationParametrs;
    }

    protected void SetTargets(TargetInfo[] targets)
    {
        this.Targets = targets;
    }
}
