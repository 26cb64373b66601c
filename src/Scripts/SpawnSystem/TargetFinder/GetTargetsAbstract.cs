/*
 * Component base for target finders; each subclass decides where Find gets its TargetInfo array
 * from.
 */
using UnityEngine;

public abstract class GetTargetsAbstract : MonoBehaviour {
    public abstract TargetInfo[] Find();
}
