/*
 * Ragdoll state on top of EnemyStateBase. Entering swaps in a replacement mesh with a MixPose,
 * detaches its ragdoll root and pushes it with vectorForceOnStart while this object's collider is
 * off. Leaving, by disable or Cancel, blends back out of the ragdoll, restores the normal mesh,
 * re-enables the disabled behaviours, calls callBack and makes the collider solid again. This
 * happens either at once or after a stand-up coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Torvalio;

public class EnemyRagdollState : EnemyStateBase
{
    public Action callBack;
    public MixPose mixPose;

    Collider _collider;

    bool isRelaxProgramActive;
    bool isCanceled;

    public Vector3 vectorForceOnStart = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        isCanceled = false;
        _collider.enabled = false;
        _collider.isTrigger = true;
        isRelaxProgramActive = false;
    }
    /// <summary>
    /// base.OnDisable is not called; restoring the mesh and behaviours is done by ConvertToNormal
    /// and OnWorkComponents instead.
    /// </summary>
    protected override void OnDisable()
    {
        ToNormalState();
    }

    void ToNormalState()
    {
        if (mixPose != null && mixPose.isActiveAndEnabled)
        {
            // Three exits: a running relax coroutine is cut short, a Cancel restores at once, and
            // a plain disable starts the blend and stand-up sequence.
            if (isRelaxProgramActive)
            {
                CancelProgrammRelax();
            }
            else
            {
                if (isCanceled)
                {
                    mixPose.SetupExitFromRagdoll();
                    ConvertToNormal();
                    OnWorkComponents();
                }
                else
                {
                    mixPose.SetupExitFromRagdoll();
                    isRelaxProgramActive = true;
                    StartCoroutine(ProgrammRelaxFromRagdoll());
                }
            }
        }
    }

    public void Cancel()
    {
        isCanceled = true;
        ToNormalState();
    }
    private void CancelProgrammRelax()
    {
        mixPose.SetupExitFromRagdoll();
        ConvertToNormal();
        OnWorkComponents();
        isRelaxProgramActive = false;
        StopAllCoroutines();
    }
    protected override void SetupParentsOnEnter()
    {
        base.SetupParentsOnEnter();
        mixPose = replacedMesh.GetComponent<MixPose>();
        mixPose.enabled = true;
        // The ragdoll root moves freely in the world while this object follows as a child of the
        // MixPose.
        mixPose.rootRagdoll.parent = null;
        this.transform.parent = mixPose.transform;
        mixPose.rootRagdoll.GetComponent<Rigidbody>().AddForce(vectorForceOnStart);
    }
    protected override void SetupParentOnExit()
    {
        base.SetupParentOnExit();

    }

    private IEnumerator ProgrammRelaxFromRagdoll()
    {
        yield return StartCoroutine(mixPose.UpCoeefLerp());
        ConvertToNormal();
        var _animator = normalMesh.GetComponent<Animator>();
        _animator.SetTrigger("ToStandUpState");
        // Waits 0.3 s of game time after the stand-up trigger before control and collision return.
        yield return new MyYield(0.3f, TypeTime.GameTime);
        OnWorkComponents();
        isRelaxProgramActive = false;
    }


    private void OnWorkComponents()
    {
        for (int i = 0; i < behaviourToDisable.Length; i++)
            behaviourToDisable[i].enabled = true;
        callBack();
        _collider.enabled = true;
        _collider.isTrigger = false;
    }
    private void ConvertToNormal()
    {
        transform.parent = null;
        Destroy(replacedMesh);
        normalMesh.SetActive(true);
    }
}
