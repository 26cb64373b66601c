/*
 * Puts a target into a thrown, ragdoll-like flight. On enable it moves the target to another
 * layer, disables a behaviour, applies the stored force with rotation frozen and enables child
 * ragdoll colliders after 0.2 s. Flight ends on entering a trigger with the ground tag or after 3
 * s of game time; the callback then runs and the component disables itself. Disabling restores the
 * layer, collider and behaviour and freezes all constraints. Init must be called before enabling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyFlyState : MonoBehaviour
{
    [SerializeField]
    private TypeLayer layerInActiveState = TypeLayer.Ragdool;
    [SerializeField]
    private MonoBehaviour behaviourDisabled;

    [SerializeField]
    private GameObject targetObject;
    [SerializeField]
    private TypeTags tagGround;

    const float maxTimeFly = 3f;
    const float deleyEnabledRagdollCollider = 0.2f;

    /// <summary>
    /// Force used when Init was not called before enabling.
    /// </summary>
    Vector3 force = Vector3.one;


    Rigidbody rigidbodyGnome;
    Collider colliderGnome;
    Collider[] collidersRagdoll = new Collider[0];

    /// <summary>
    /// Write-only switch applied to every collider found under this object in Awake.
    /// </summary>
    bool collidersRagdollEnable
    {
        set
        {
            foreach (var coll in collidersRagdoll)
                coll.enabled = value;
        }
    }
    int layerDefaut;
    /// <summary>
    /// Layer of the target before flight, restored in OnDisable.
    /// </summary>
    int previuosLayer;

    public Action callBack;

    public void Awake()
    {
        if (this.enabled)
        {
            Debug.LogError("свойство enabled изначально должно быть выключено! а оно включено");
            this.enabled = false;
        }
        collidersRagdoll = gameObject.GetComponentsInChildren<Collider>();
        if (collidersRagdoll.Any(a => a.enabled))
        {
            Debug.LogWarning("все colliderRagdoll должены быть отключены");
            collidersRagdollEnable = false;
        }
        if (collidersRagdoll == null) Debug.LogError("colliderRagdoll не найден в дочерних обьектах целевого обьекта");
        colliderGnome = targetObject.GetComponentInChildren<Collider>();
        if (!colliderGnome.enabled) Debug.LogWarning("colliderGnome должен быть включен");
        if (colliderGnome == null) Debug.LogError("colliderGnome не найден в дочерних обьектах целевого обьекта");
        rigidbodyGnome = targetObject.GetComponentInChildren<Rigidbody>();
        if (rigidbodyGnome == null) Debug.LogError("_rigidbody не найден в дочерних обьектах целевого обьекта");
    }
    private void OnEnable()
    {
        previuosLayer = targetObject.layer;
        targetObject.layer = LayersSetting.GetIndexLayerByType(layerInActiveState);
        collidersRagdollEnable = false;
        if (behaviourDisabled != null) behaviourDisabled.enabled = false;
        // Ragdoll colliders come on only 0.2 s after launch.
        Invoke("EnableColliderRaggdoll", deleyEnabledRagdollCollider);
        // Low drag and frozen rotation let the force carry the body along a plain arc.
        rigidbodyGnome.drag = 0.1f;
        rigidbodyGnome.constraints = RigidbodyConstraints.FreezeRotation;
        rigidbodyGnome.AddForce(force);
        StopCoroutine(ProgrammWaitMaxTimeState());
        StartCoroutine(ProgrammWaitMaxTimeState());
    }


    private void OnDisable()
    {
        colliderGnome.enabled = true;
        targetObject.layer = previuosLayer;
        if (behaviourDisabled != null)
            behaviourDisabled.enabled = true;
        collidersRagdollEnable = false;
        rigidbodyGnome.constraints = RigidbodyConstraints.FreezeAll;
    }
    private void EnableColliderRaggdoll()
    {
        collidersRagdollEnable = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (tagGround.ToString() == other.tag)
        {
            ReturnControll();
        }
    }
    private void ReturnControll()
    {
        // Stopping coroutines first keeps the timeout from calling the callback a second time
        // after a ground hit.
        StopAllCoroutines();
        callBack();
        enabled = false;
    }

    public void Init(Vector3 _force, Action _callBack)
    {
        force = _force;
        callBack = _callBack;
    }
    public void UpgradeState(Vector3 force)
    {
        // Zeroing velocity first makes each new throw replace the current motion instead of adding
        // to it.
        rigidbodyGnome.velocity = Vector3.zero;
        rigidbodyGnome.AddForce(force);
    }

    IEnumerator ProgrammWaitMaxTimeState()
    {
        yield return new MyYield(maxTimeFly, TypeTime.GameTime);
        ReturnControll();
    }
}
