/*
 * Extends the inventory gnome so it can push a CartOfGnome attached under placeForCart. Enabling
 * or disabling the cart component is what switches the cart between attached and free behaviour.
 * Those switches are CartOfGnome's OnEnable and OnDisable. The cart is detached when the gnome
 * reaches its target, is dragged or dies. ConnectCart attaches a new one and clears the target so
 * the gnome chooses again.
 */
using UnityEngine;

public class GnomeWithCart : GnomeWithInventory
{
    [SerializeField]
    CartOfGnome connectCartOfGnome;

    [SerializeField]
    Transform placeForCart;

    /// <summary>
    /// Overrides the inventory rule without calling it: work is done when there is no target or the
    /// attached cart has no free slot, not when the gnome's own inventory fills.
    /// </summary>
    protected override bool IsCompleteMyWork()
    {
        return Target == null || (connectCartOfGnome!=null && !connectCartOfGnome.inventory.isHasEmptySlots);
    }

    protected override void Start()
    {
        base.Start();
        if (connectCartOfGnome != null)
        {
            // Enabling the cart runs its OnEnable, which freezes its body and marks it as moving.
            connectCartOfGnome.enabled = true;
        }
    }


    protected override void ToMoveState()
    {
        if (connectCartOfGnome != null)
        {
            ToState(GnomeState.MoveWithCart);
        }
        else
        {
            base.ToMoveState();
        }
    }
    protected override void OnCompleteMoveToTarget()
    {
        if (connectCartOfGnome != null)
        {
            DisconectCart();
        }
        // Detach first so the base logic sees a gnome without a cart.
        base.OnCompleteMoveToTarget();
    }

    public override void ApplyToDragable()
    {
        DisconectCart();
        base.ApplyToDragable();
    }

    public override void OnDeath()
    {
        DisconectCart();
        base.OnDeath();
    }

    private void DisconectCart()
    {
        if (connectCartOfGnome != null)
        {
            // Disabling after unparenting makes the cart free again: its OnDisable unfreezes it.
            // The disabled state is also what RegistrCarts queries filter on.
            connectCartOfGnome.transform.parent = null;
            connectCartOfGnome.enabled = false;
            // Clearing the reference makes later calls no-ops and returns ToMoveState to the
            // inherited states.
            connectCartOfGnome = null;
        }
    }

    public void ConnectCart(GameObject cart)
    {
        // Clearing the target makes IsCompleteMyWork true until a new target is chosen.
        Target = null;
        cart.transform.parent = placeForCart;
        cart.transform.localPosition = Vector3.zero;
        cart.transform.localRotation = Quaternion.identity;

        // The object must carry a CartOfGnome component.
        connectCartOfGnome = cart.GetComponent<CartOfGnome>();
        connectCartOfGnome.enabled = true;
    }
}
