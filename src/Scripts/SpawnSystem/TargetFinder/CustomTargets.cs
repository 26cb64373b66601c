/*
 * Target finder that returns the objects set in the inspector, in array order, as one TargetInfo
 * each, all built with the same second argument 1.
 */
using UnityEngine;
using System.Linq;

public class CustomTargets : GetTargetsAbstract {
    [SerializeField]
    GameObject[] objects;

    public override TargetInfo[] Find() {
        TargetInfo[] result = objects.Select(a => new TargetInfo(a, 1)).ToArray();
        return result;
    }
}
