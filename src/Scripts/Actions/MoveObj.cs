/*
 * Moves the target object toward the first receiver that a search finds around it, while a rotate
 * task is set up on the target and restarted each time it completes. StartAction gives the
 * target's transform to the move task and the rotate task, then TryGoObjToReceiverObj looks up a
 * receiver and starts the move. Success arrives through OnCompleteMoveItemToReceiver. While a
 * receiver is held, its critical-change and exit events run the search again, so the move is
 * retargeted, or the action fails when no receiver is left. Success, failure and Cancel all clear
 * ReceiverItem and cancel the rotate task.
 */
using System;
using Torvalio;
using SearchTargets;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/MoveObjectToTarget")]
	public class MoveObj : ToTarget
	{
		[SerializeField] private SearchBase searthReceiversItem;
		[SerializeField] private TransformTask characterRotateTask;

		private GameObject receiverItem;
		private IExtensibleBehaviour receiverItemExtensibleBehaviour;
		[SerializeField] private TransformTask moveTaskOfItem;

		/// <summary>
		/// The setter moves the critical-change and exit subscriptions from the old receiver to the
		/// new one. Assigning the object already held leaves the subscriptions as they are.
		/// </summary>
		public GameObject ReceiverItem
		{
			get { return receiverItem; }
			set
			{
				if (receiverItem != value)
				{
					if (receiverItemExtensibleBehaviour != null)
					{
						receiverItemExtensibleBehaviour.OnCriticalChanges -= OnReceiverItemCriticalChanges;
						receiverItemExtensibleBehaviour.OnExit -= OnReceiverItemDestroy;
					}

					if (value != null)
					{
						receiverItemExtensibleBehaviour = value.GetInterface<IExtensibleBehaviour>();

						if (receiverItemExtensibleBehaviour != null)
						{
							receiverItemExtensibleBehaviour.OnCriticalChanges += OnReceiverItemCriticalChanges;
							receiverItemExtensibleBehaviour.OnExit += OnReceiverItemDestroy;
						}
					}
				}

				receiverItem = value;
			}
		}

		public override void StartAction(GameObject _target, Action<bool> _callBack)
		{
			base.StartAction(_target, _callBack);

			moveTaskOfItem.ControlTransform = Target.transform;
			characterRotateTask.Setup(Target.transform, OnCompleteRotateToItem);
			TryGoObjToReceiverObj();
		}

		protected override void OnTargetCriticalChanges()
		{
			moveTaskOfItem.Cancel();
			ReturnControl(true);
		}

		private void OnCompleteRotateToItem()
		{
			// The method passes itself as the completion callback, so the rotation is set up again
			// each time it finishes, until a return or Cancel stops the task.
			characterRotateTask.Setup(Target.transform, OnCompleteRotateToItem);
		}

		protected override void ReturnSuccessAction()
		{
			ReceiverItem = null;
			characterRotateTask.Cancel();
			base.ReturnSuccessAction();
		}

		protected override void ReturnFailedAction()
		{
			ReceiverItem = null;
			characterRotateTask.Cancel();
			base.ReturnFailedAction();
		}

		public override void Cancel()
		{
			ReceiverItem = null;
			characterRotateTask.Cancel();
			base.Cancel();
		}

		private GameObject FindReceiverItems()
		{
			// The search is centred on the moved object, and only its first result is used. A null
			// or empty result gives null.
			searthReceiversItem.TransformPivot = Target.transform;
			TargetInfo[] targets = searthReceiversItem.Find();

			if (targets != null && targets.Length > 0)
			{
				return targets[0].target;
			}

			return null;
		}

		private void OnReceiverItemCriticalChanges()
		{
			// A move still in progress is stopped before the search runs again, so the move task
			// never drives toward the changed receiver and a new one at once.
			if (moveTaskOfItem.enabled)
			{
				moveTaskOfItem.Cancel();
			}

			TryGoObjToReceiverObj();
		}

		private void OnReceiverItemDestroy()
		{
			TryGoObjToReceiverObj();
		}

		private void OnCompleteMoveItemToReceiver()
		{
			ReturnControl(true);
		}

		private void TryGoObjToReceiverObj()
		{
			// With no receiver the action fails through OnFailedAction. Otherwise the move task is
			// pointed at the receiver, replacing any earlier destination.
			ReceiverItem = FindReceiverItems();

			if (ReceiverItem != null)
			{
				moveTaskOfItem.Setup(ReceiverItem.transform, OnCompleteMoveItemToReceiver);
			}
			else
			{
				OnFailedAction();
			}
		}
	}
}
