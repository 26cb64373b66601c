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
				if(value != null)
				{
					targetItem = value.GetComponent<Item>();

					if(timeAction > 0)
					{
						targetItem.StateItem = StateItem.inActionProcess;
					}
				}
				else if(Target != null && targetItem.StateItem == StateItem.inActionProcess)
				{
					base.Target = value;
					targetItem.StateItem = StateItem.onLocation;
				}

				base.Target = value;
			}
		}

		public override void Cancel()
		{
			StopAllCoroutines();
			base.Cancel();
		}
	}
}
