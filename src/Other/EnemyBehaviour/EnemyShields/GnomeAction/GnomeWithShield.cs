/*
 * Adds a detachable shield to an inventory gnome. Awake casts the two serialized components to
 * IExtensibleBehaviour and I_StateOfBehaviour and subscribes to them. Danger state changes then
 * block the gnome behind the shield or release it. A critical change on the shield detaches it for
 * good, unsubscribing both handlers. After that, the shield-specific branches in ApplyFreez,
 * ToMoveState and danger handling no longer apply.
 */
using UnityEngine;

public class GnomeWithShield : GnomeWithInventory
{
    [SerializeField]
    MonoBehaviour shield;
    /// <summary>
    /// Cast of shield; the shield component must implement IExtensibleBehaviour.
    /// </summary>
    IExtensibleBehaviour iExtensibleBehaviour;

    [SerializeField]
    MonoBehaviour sourceDetectDangers;
    /// <summary>
    /// Cast of sourceDetectDangers; it must implement I_StateOfBehaviour.
    /// </summary>
    I_StateOfBehaviour detectDangers;

    /// <summary>
    /// Set once the shield is gone; it never returns to false.
    /// </summary>
    bool shieldWasDisconected;


    protected override void Awake()
    {
        base.Awake();

        iExtensibleBehaviour = shield as IExtensibleBehaviour;
        detectDangers = sourceDetectDangers as I_StateOfBehaviour;

        iExtensibleBehaviour.OnCriticalChanges += DisconectShield;
        detectDangers.OnChange += OnDetectDanger;
    }

    public override void ApplyFreez(bool state)
    {
        base.ApplyFreez(state);
        if (!shieldWasDisconected)
        {
            // While the shield is attached, every freeze change, on or off, also sends a fly
            // effect to the shield through its own impact receiver.
            Impacts.EffectFly effectFly = new Impacts.EffectFly(shield.gameObject, Vector3.zero);
            shield.gameObject.GetComponent<Impacts.ImpactReceivedBase>().ApplyImpacts(new Impacts.ImpactBase[] { effectFly });
        }
    }

    protected override void ToMoveState()
    {
        if (!shieldWasDisconected)
        {
            if (inventory.isEnventoryEmpty)
            {
                base.ToMoveState();
            }
            else
            {
                // With the shield attached and items carried, the gnome moves in the MoveWithCart
                // state instead of the inventory's MoveWithCandy.
                ToState(GnomeState.MoveWithCart);
            }
        }
        else
        {
            base.ToMoveState();
        }
    }

    void OnDetectDanger(int stateDanger)
    {
        // Only state 1 counts as danger; any other value is treated as danger gone.
        if (stateDanger == 1)
        {
            OnDangerEnter();
        }
        else
        {
            OnDangerExit();
        }
    }

    void OnDangerEnter()
    {
        // Blocking is skipped while isRetentionEffect is true.
        if (!isRetentionEffect)
        {
            State = GnomeState.BlockedShield;
            TryCancelCurrentTask();
        }
    }

    void OnDangerExit()
    {
        // Resumes only if the gnome is still blocked by the shield, so other states are left
        // alone.
        if (State == GnomeState.BlockedShield)
        {
            TryChoiceAction();
        }
    }

    public void DisconectShield()
    {
        if (!shieldWasDisconected)
        {
            // Unsubscribing inside the guard means a second call does nothing.
            iExtensibleBehaviour.OnCriticalChanges -= DisconectShield;
            detectDangers.OnChange -= OnDetectDanger;

            shield.enabled = false;
            shield.transform.parent = null;
            // Releases a gnome that was blocked when the shield came off.
            OnDangerExit();
        }
        shieldWasDisconected = true;
    }

}
