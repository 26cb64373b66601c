/*
 * Base for actions on an Item target. In a timed action (timeAction greater than 0), an item is
 * marked inActionProcess when it becomes the target. When the target is later cleared while the
 * item is still marked, it is set back to onLocation.
 */
using UnityEngine;

namespace GameAction
{
	public abstract class ToItem : ToTarget
	{
		protected Item targetItem;

		protected override GameObject Target
		{
			get
			{
				return base.Target;
			}
			set
			{
				// This is computed before anything changes. targetItem is replaced only for a
				// non-null value, so when clearing it still refers to the old item.
				bool isReleaseItemInAction = value == null && Target != null && targetItem.StateItem == StateItem.inActionProcess;
				if(value != null)
				{
					targetItem = value.GetComponent<Item>();

					if(timeAction > 0)
					{
						targetItem.StateItem = StateItem.inActionProcess;
					}
				}

				base.Target = value;
				if(isReleaseItemInAction)
				{
					targetItem.StateItem = StateItem.onLocation; // after the item's listener is removed: the action is not told again
				}
			}
		}

		public override void Cancel()
		{
			// Coroutines are stopped before the base cancel runs, so no delayed step fires after
			// the target is cleared.
			StopAllCoroutines();
			base.Cancel();
		}
	}
}
