/*
 * Moves a character between ragdoll and an animated pose. Awake records the original parents of
 * this object and of rootRagdoll. OnEnable then puts rootRagdoll under this object's old parent
 * and this object under rootRagdoll. SetupExitFromRagdoll freezes every rigidbody under the
 * ragdoll and restores both parents, after which UpCoeefLerp blends the targets toward the pose
 * captured by SaveCache.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MixPose : MonoBehaviour
{
    float coeffLerpPose
    {
        get
        {
            return 0;
        }
        set
        {
            // The loop starts at 1, so the first target transform is left out of the blend,
            // although ChangeStateToCached does set it.
            for (int i = 1; i < positionsCached.Length; i++)
            {
                // Each call lerps from the current pose rather than a fixed start, so the gap
                // closes faster than mix alone suggests. At mix 0.5, every transform moves halfway
                // from where it is now.
                targetTransforms[i].localPosition = Vector3.Lerp(targetTransforms[i].localPosition, positionsCached[i], value);
                targetTransforms[i].localRotation = Quaternion.Lerp(targetTransforms[i].localRotation, rotationsCached[i], value);
            }
        }
    }
    [SerializeField]
    Vector3[] positionsCached;
    [SerializeField]
    Quaternion[] rotationsCached;
    [SerializeField]
    Transform[] targetTransforms;

    public Transform rootRagdoll;

    Transform startParentRootRagdoll;
    Transform startParentThis;
    [SerializeField]
    float timeSmoosingpose = 1;
    void Awake()
    {
        SavePreviousData();

}

    void SavePreviousData()
    {
        startParentThis = transform.parent;
        startParentRootRagdoll = rootRagdoll.parent;
    }
    public void RevertPreviousData()
    {
        rootRagdoll.parent = startParentThis;
        transform.parent = rootRagdoll;
    }
    protected virtual void OnEnable()
    {
        RevertPreviousData();
    }
    public void SetupExitFromRagdoll()
    {
        Rigidbody[] prefabsRagdollPart = rootRagdoll.GetComponentsInChildren<Rigidbody>();
        foreach (var item in prefabsRagdollPart)
        {
            item.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        }
        transform.parent = startParentThis;
        rootRagdoll.parent = startParentRootRagdoll;
    }

    public IEnumerator UpCoeefLerp()
    {
        float mix = 0;
        float timeStart = PauseManager.TimeOfGame;
        while (mix <= 1 )
        {     
            // Mix grows linearly in game time: with timeSmoosingpose 1, mix is 0.5 half a second
            // in. The loop runs once more with mix above 1, which Lerp clamps to 1, so the last
            // step lands on the cached pose.
            mix = (PauseManager.TimeOfGame - timeStart) / timeSmoosingpose;
            coeffLerpPose = mix;
            yield return new WaitForEndOfFrame();
        }
    }
    [ContextMenu("SaveCache")]
    void SaveCache()
    {
        positionsCached = new Vector3[targetTransforms.Length];
        rotationsCached = new Quaternion[targetTransforms.Length];
        for (int i = 0; i < positionsCached.Length; i++)
        {
            positionsCached[i] = targetTransforms[i].localPosition;
            rotationsCached[i] = targetTransforms[i].localRotation;
        }
    }
    [ContextMenu("ProgrammSmosingChangeState")]
    void ProgrammChangeStateToCached()
    {
        SetupExitFromRagdoll();
        StartCoroutine(UpCoeefLerp());
    }
    [ContextMenu("ToCashedState")]
    void ChangeStateToCached()
    {
        for (int i = 0; i < positionsCached.Length; i++)
        {
            targetTransforms[i].localPosition = positionsCached[i];
            targetTransforms[i].localRotation = rotationsCached[i];
        }
    }
}
