/*
 * Chooses a take or put action by the kind of target. With a CartOfGnome target, the cart is taken
 * when the character's inventory is empty, and otherwise the carried item is put into it. An Item
 * target is picked up. The chosen child action reports back through OnCompleteActionOfChildren,
 * which ends this action with the same result. Cancel forwards to the first enabled child.
 */
using Torvalio;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/UniversalTakePut")]
	public class TakeOrPut : ToTarget
	{
		public enum TypeTargetForAction{Item, Mechanism, Gnome, Cart}

		[SerializeField] private ToTarget actionPutItemToStorage;
		[SerializeField] private ToTarget actionTakeItem;
		[SerializeField] private ToTarget actionTakeCart;
		[SerializeField] private Character3DInventory inventory;

		private TypeTargetForAction typeTarget;
		private CartOfGnome cartOfGnome;
		private Item item;

		protected override bool isRelevanceStateTarget()
		{
			if(typeTarget == TypeTargetForAction.Cart)
			{
				// The cart check has two cases, since && binds tighter than ||. In the put case
				// the cart has a free slot and the character carries something. In the take case
				// the character's inventory is empty, the CartOfGnome component is disabled and
				// the cart has no free slot.
				return (cartOfGnome.inventory.isHasEmptySlots && !inventory.isEnventoryEmpty || inventory.isEnventoryEmpty && !cartOfGnome.enabled && !cartOfGnome.inventory.isHasEmptySlots);
			}

			// Items and other kinds use the base check, which returns true unless a subclass
			// overrides it.
			if(typeTarget == TypeTargetForAction.Item)
			{
				return base.isRelevanceStateTarget();
			}

			return base.isRelevanceStateTarget();
		}

		public override void StartAction(GameObject _target, System.Action<bool> _callBack)
		{
			// The callback and target are set directly instead of calling base StartAction,
			// because the work is done by the child action.
			callBack = _callBack;
			Target = _target;

			// Kinds are checked in order: cart first, then Item, and anything else is Mechanism.
			// Mechanism only logs an error and starts nothing. Gnome is never assigned.
			if(_target != null)
			{
				cartOfGnome = _target.GetComponent<CartOfGnome>();

				if(cartOfGnome != null)
				{
					typeTarget = TypeTargetForAction.Cart;
				}
				else
				{
					item = _target.GetComponent<Item>();

					if(item != null)
					{
						typeTarget = TypeTargetForAction.Item;
					}
					else
					{
						typeTarget = TypeTargetForAction.Mechanism;
					}
				}

				if(typeTarget == TypeTargetForAction.Cart)
				{
					if(inventory.isEnventoryEmpty)
					{
						actionTakeCart.StartAction(_target, OnCompleteActionOfChildren);
					}
					else
					{
						actionPutItemToStorage.StartAction(_target, OnCompleteActionOfChildren);
					}
				}
				else if(typeTarget == TypeTargetForAction.Item)
				{
					actionTakeItem.StartAction(_target, OnCompleteActionOfChildren);
				}
				else
				{
					Debug.LogError("unknow type target");
				}
			}
			else
			{
				Debug.LogWarning("нет цели, но выполняется попытка выполнить действией над целью (" + transform.root.gameObject.name + ")");
			}
		}

		private void OnCompleteActionOfChildren(bool success)
		{
			ReturnControl(success);
		}

		public override void Cancel()
		{
			base.Cancel();

			// Only one child is cancelled, checked in the order cart, item, put.
			if(actionTakeCart.enabled)
			{
				actionTakeCart.Cancel();
				return;
			}
			else if(actionTakeItem.enabled)
			{
				actionTakeItem.Cancel();
				return;
			}
			else if(actionPutItemToStorage.enabled)
			{
				actionPutItemToStorage.Cancel();
				return;
			}
		}
	}
}
