/*
 * Makes a pushable cart with its own inventory. Its state is exposed through I_StateOfBehaviour,
 * and it raises OnCriticalChanges when it starts moving or begins dying. Awake registers it in
 * RegistrCarts. Enabling the component means a gnome is pushing it: the body is frozen and impacts
 * are off. Disabling means it is free: only rotation is frozen, impacts are on and it is idle.
 * DestroyMe unregisters it, runs two timed phases and then destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CartOfGnome : MonoBehaviour, I_StateOfBehaviour, IExtensibleBehaviour
{
    public Character3DInventory inventory;

    CartState state = CartState.idle;

    [SerializeField]
    Impacts.ImpactReceivedBase impactReceived;

    Rigidbody body;

    [SerializeField]
    float timeDeathState = 5;
    [SerializeField]
    float timeToGroundState = 1;


    /// <summary>
    /// Cast to int for OnChange and GetState: idle 0, Move 1, Death 2, ToGround 3.
    /// </summary>
    public enum CartState { idle, Move, Death, ToGround }

    public CartState State
    {
        get { return state; }
        set
        {
            // OnChange fires only on a real change, so setting the same state twice notifies once.
            if (state != value)
            {
                state = value;
                if (OnChange != null)
                {
                    OnChange((int)value);
                }
            }
        }
    }
    public event System.Action<int> OnChange;
    public int GetState()
    {
        return (int)State;
    }

    void Awake()
    {
        RegistrCarts.AddCart(this);
        // Cached here because OnEnable and OnDisable use it.
        body = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        body.constraints = RigidbodyConstraints.FreezeAll;
        impactReceived.enabled = false;
        State = CartState.Move;
        // Tells subscribers the cart has been picked up.
        CallOnCriticalChanges();
    }


    protected void CallOnCriticalChanges()
    {
        if (OnCriticalChanges != null)
        {
            OnCriticalChanges();
        }
    }
    void OnDisable()
    {
        // Releases position but keeps rotation frozen, so a free cart can be pushed without
        // tipping.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        impactReceived.enabled = true;
        State = CartState.idle;
    }

    public void DestroyMe()
    {
        StartCoroutine(ProgrammDeath());
    }

    IEnumerator ProgrammDeath()
    {
        State = CartState.Death;
        // The cart freezes in place while the death phase plays.
        body.constraints = RigidbodyConstraints.FreezeAll;

        // Removed at once so registry queries stop returning a dying cart.
        RegistrCarts.TryRemoveCart(this);

        CallOnCriticalChanges();

        if (OnExit != null) OnExit();

        yield return new MyYield(timeDeathState, TypeTime.ApplicationTime);

        // Turning the collider off lets the cart sink in the ToGround phase before it is
        // destroyed.
        GetComponent<Collider>().enabled = false;
        State = CartState.ToGround;
        yield return new MyYield(timeToGroundState, TypeTime.ApplicationTime);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Removes the cart again in case it was destroyed without DestroyMe; TryRemoveCart ignores
        // carts already gone.
        RegistrCarts.TryRemoveCart(this);
    }

    public event System.Action OnExit;
    public event System.Action OnEnter;
    public event System.Action OnCriticalChanges;
}
