/*
 * Puts the item the character holds into the inventory of a CartOfGnome on the target once the
 * base action succeeds. Setting Target looks up the cart, and if the component is absent it logs
 * an error and fails the action at once.
 */
using Torvalio;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/PutItem")]
	public class PutItem : ToTarget
	{
		[SerializeField] private Character3DInventory inventory;
		private CartOfGnome cartOfGnome;

		protected override GameObject Target
		{
			get
			{
				return base.Target;
			}
			set
			{
				base.Target = value;
				if(value != null)
				{
					cartOfGnome = value.GetComponent<CartOfGnome>();

					if(cartOfGnome == null){
						Debug.LogError("отсутствует необходимый компонент на цели");
						OnFailedAction();
					}
				}
			}
		}

		protected override void ReturnSuccessAction()
		{
			base.ReturnSuccessAction();
			// This runs after the base success handling. The item leaves the character inventory
			// in the inActionProcess state before the cart inventory receives it.
			GameObject item = inventory.TakeItemFromSlot(StateItem.inActionProcess, transform);
			cartOfGnome.inventory.AddItemToSlot(item);
		}
	}
}
