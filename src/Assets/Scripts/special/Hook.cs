/*
 * Launches a physics hook: enabling it turns on the collider, unfreezes the Rigidbody and applies
 * the configured force. The first qualifying collision reports through OnHitCollider whether the
 * tagged target was hit. A second of game time later the component disables itself, which turns
 * the collider off and freezes all constraints again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Hook : MonoBehaviour
{
    [SerializeField]
    private AddForce addForce;
    Rigidbody rigidBody;

    Collider _collider;
    bool wasHitCollider;

    [SerializeField]
    private Behaviour magnet;

    [SerializeField]
    TypeTags targetTag = TypeTags.Item;

    float timeDeleyFreezHook = 1;

    public event Action<bool> OnHitCollider;

    private void Awake()
    {
        // The hook must start disabled with its collider off; otherwise both are switched off and
        // an error is logged.
        if (this.enabled)
        {
            Debug.LogError("компонент должен быть изначально выключен (Hook)");
            this.enabled = false;
        }
        _collider = GetComponent<Collider>();
        if (_collider.enabled)
        {
            Debug.LogError("компонент должен быть изначально выключен (Collider)");
            _collider.enabled = false;
        }
        rigidBody = GetComponent<Rigidbody>();
        if (rigidBody.constraints != RigidbodyConstraints.None)
            Debug.LogWarning("желательно что бы физика изначально была заморожена");
    }
    private void Start()
    {
    }
    protected virtual void OnEnable()
    {
        _collider.enabled = true;
        rigidBody.constraints = RigidbodyConstraints.None;
        addForce.Add();
        wasHitCollider = false;
        SetEnableFreeAll(false);
    }
    protected virtual void OnDisable()
    {
        _collider.enabled = false;
        SetEnableFreeAll(true);
    }

    void OnCollisionEnter(Collision _collision)
    {
        // Nothing happens without a subscriber. Only a hit on the target sets the flag, so a miss
        // leaves it false and a later collision reports again and starts another freeze timer.
        if (OnHitCollider != null && !wasHitCollider)
        {
            var wasHit = _collision.gameObject.tag == targetTag.ToString();
            wasHitCollider = wasHit;
            OnHitCollider(wasHit);
            StartCoroutine(FreezHookAfterWait(timeDeleyFreezHook));
        }
    }
    IEnumerator FreezHookAfterWait(float time)
    {
        yield return StartCoroutine(PauseManager.WaitForSeconds(time,TypeTime.GameTime));
        this.enabled = false;
    }



    private void ResetVelocityHorizontalAxis()
    {
        var velocity = rigidBody.velocity;
        rigidBody.velocity = new Vector3(0, velocity.y, 0);
    }

    public void SetEnableMagnetToGround(bool value)
    {
        magnet.enabled = value;
    }

    public void SetEnableFreeAll(bool value)
    {
        // True freezes position and rotation fully; false removes every constraint.
        rigidBody.constraints = value ? RigidbodyConstraints.FreezeAll : RigidbodyConstraints.None;
    }
    IEnumerator ProgrammFreezXZ()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            ResetVelocityHorizontalAxis();
        }
    }
}
