using UnityEngine;
using Impacts;

/// <summary>
/// Трансформирует обьект относительно другого объекта. В основном используется для камер.
/// </summary>
public class TransformObject : ActionToTargetsBase
{
    [SerializeField]
    TransformTask transformTask;

    /// <summary>
    /// Привязывает объект, к которому необходимо применить, применяется к targets[0]
    /// </summary>
    /// <param name="targets">делает трансформацию только первого объекта в представленных, targets[0]</param>
    public override bool ApplyImpactToTargets(params TargetInfo[] targets)
    {
        // Only the first target is used. Null or empty input returns false and leaves
        // transformTask untouched.
        if (targets != null && targets.Length > 0)
        {
            transformTask.ControlTransform = targets[0].target.transform;
            // ControlTransform must be set before Setup, which gets this object's transform.
            transformTask.Setup(transform);
            return true;
        }
        return false;
    }
}
