/*
 * Turns the character to face a point in front of the target. Once the turn finishes it reports
 * success and connects the gnome to the target cart. Setting Target starts the rotation. A failure
 * cancels the rotation if it is still running.
 */
using System;
using Torvalio;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/TakeCart")]
	public class TakeCart : ToTarget
	{
		[SerializeField] private GnomeWithCart gnome;
		[SerializeField] private TransformTask rotateTask;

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
					// The target's forward direction is scaled by 20. Example: a target at the
					// origin facing +Z gives the point (0, 0, 20).
					Vector3 normal = value.transform.TransformDirection(Vector3.forward);
					Vector3 point = value.transform.position + (normal * 20);
					rotateTask.Setup(point, OnCompleteRotate);
				}
			}
		}

		protected override void ReturnSuccessAction()
		{
			base.ReturnSuccessAction();
			// Target is read after the base success step, while ToTarget has not cleared it yet.
			gnome.ConnectCart(Target);
		}
		
		protected override void ReturnFailedAction()
		{
			base.ReturnFailedAction();
			if(rotateTask.enabled)
			{
				rotateTask.Cancel();
			}
		}

		private void OnCompleteRotate()
		{
			ReturnControl(true);
		}
	}
}
