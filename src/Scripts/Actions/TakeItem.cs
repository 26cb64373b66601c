/*
 * Adds the target item to the character's inventory when the action succeeds. A failure only logs
 * a message. Awake falls back to a search of the whole hierarchy when no inventory is assigned. It
 * logs a warning before the search and an error if nothing is found.
 */
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/TakeItem")]
	public class TakeItem : ToItem
	{
		public Character3DInventory character3DInventory;

		protected override void Awake()
		{
			base.Awake();

			if(character3DInventory == null)
			{
				Debug.LogWarning("в инспекторе не нахначен character3DInventory, будет сделана попытка найти компонент в дочерних обьектах");
				// The search starts at the root, so it covers the whole character, not only this
				// object's children.
				character3DInventory = gameObject.transform.root.GetComponentInChildren<Character3DInventory>();
			}

			if(character3DInventory == null)
			{
				Debug.LogError("character3DInventory не найден");
			}
		}

		protected override void ReturnSuccessAction()
		{
			base.ReturnSuccessAction();
			character3DInventory.AddItemToSlot(Target);
		}

		protected override void ReturnFailedAction()
		{
			base.ReturnFailedAction();
			Debug.Log("не вышло поднять конфету");
		}
	}
}
