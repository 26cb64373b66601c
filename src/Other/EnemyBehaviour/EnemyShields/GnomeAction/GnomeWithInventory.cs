/*
 * Gives a humanoid gnome a Character3DInventory. It treats a full inventory as finished work.
 * While carrying items it moves in the MoveWithCandy state. It drops all items on death, and on
 * any progress reset if removeItemsOnAnyImpact is set.
 */
using UnityEngine;

public class GnomeWithInventory : GnomeHumanoidToTarget
{
    [SerializeField]
    protected Character3DInventory character3DInventory;

    [Tooltip("Выпадают предметы? если выбрано то все предметы будут выпадать из инвенторя, если персонаж получит любое воздействие")]
    [SerializeField]
    bool removeItemsOnAnyImpact = true;

    protected Character3DInventory inventory
    {
        get { return character3DInventory; }
    }

    protected override bool IsCompleteMyWork()
    {
        // Full inventory ends the work even when the base condition would not.
        return !inventory.isHasEmptySlots || base.IsCompleteMyWork();
    }

    protected override void ResetCurrentProgress()
    {
        base.ResetCurrentProgress();
        if (removeItemsOnAnyImpact)
        {
            inventory.RemoveAllItems();
        }
    }

    protected override void ToMoveState()
    {
        if (inventory.isEnventoryEmpty)
        {
            base.ToMoveState();
        }
        else
        {
            ToState(GnomeState.MoveWithCandy);
        }
    }

    public override void OnDeath()
    {

        base.OnDeath();

        // Items are dropped after the base death handling has run.
        if (!inventory.isEnventoryEmpty)
        {
            inventory.RemoveAllItems();
        }
    }
}
