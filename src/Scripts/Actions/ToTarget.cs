/*
 * Base for actions aimed at a GameObject. It stores the target, and in a timed action it also
 * listens to the target's critical-change and exit events. On each TimeInitiatorAction tick it
 * checks that the target is within minDistance and in a relevant state, and fails otherwise.
 * Execute succeeds only if that same check passes. ReturnControl removes the listeners and then
 * clears Target. Losing the target fails the action through OnFailedAction.
 */
using System;
using Torvalio;
using UnityEngine;

namespace GameAction
{
	public abstract class ToTarget : ActionBase
	{
		private GameObject target;
		[SerializeField] private TimeInitiatorAction timeInitiatorAction;

		private IExtensibleBehaviour targetExtensibleBehaviour;

		[SerializeField] private float minDistance = 2;

		protected virtual GameObject Target
		{
			get { return target; }
			set
			{
				// Listeners move only when the target actually changes, from the old target to the
				// new one.
				if(target != value)
				{
					TryRemoveListenerTargetChanges();
					TryAddListenerTargetChanges(value);
				}
				target = value;
			}
		}

		protected virtual void OnEnable()
		{
			timeInitiatorAction.OnAction += ChekRelevantTarget;
		}

		protected virtual void OnDisable()
		{
			timeInitiatorAction.OnAction -= ChekRelevantTarget;
		}

		protected virtual void Update()
		{
			// The timer runs from this Update, so subclasses that override it must call the base,
			// as ThrowFishingRod does.
			timeInitiatorAction.Update();
		}

		private void ChekRelevantTarget()
		{
			if(!IsRelevanceTarget())
			{
				Debug.Log("цель стала слишком далеко поднять невозможно");
				ReturnControl(false);
			}
		}

		private bool IsRelevanceTarget()
		{
			// Example: with minDistance 2, a target 1.8 away passes if the state check passes, and
			// one 2.5 away fails.
			return (Target != null
					 && Vector3.Distance(transform.position, Target.transform.position) <= minDistance
					 && isRelevanceStateTarget());
		}

		protected virtual bool isRelevanceStateTarget()
		{
			return true;
		}

		public override void StartAction(GameObject _target, Action<bool> _callBack)
		{
			Target = _target;
			base.StartAction(_callBack);
		}

		protected override void Execute()
		{
			bool isRelevanceTarget = IsRelevanceTarget();
			ReturnControl(isRelevanceTarget);
		}

		protected override void ReturnControl(bool success)
		{
			TryRemoveListenerTargetChanges();
			base.ReturnControl(success);
			// Target is cleared after base.ReturnControl, so code reached from there can still
			// read it.
			Target = null;
		}

		protected void OnFailedAction()
		{
			TryRemoveListenerTargetChanges();
			ReturnControl(false);
		}

		protected virtual void OnTargetCriticalChanges()
		{
			// Unity's equality makes a destroyed component compare equal to null, so an event
			// arriving after destruction does nothing.
			if(this != null){
				Target = null;
				OnFailedAction();
				Target = null;
			}
		}

		protected virtual void OnTargetDestroy()
		{
			if(this != null)
			{
				Target = null;
				OnFailedAction();
			}
		}

		protected override void ReturnSuccessAction()
		{
			TryRemoveListenerTargetChanges();
			base.ReturnSuccessAction();
		}

		public override void Cancel()
		{
			Target = null;
			base.Cancel();
		}

		protected void TryRemoveListenerTargetChanges()
		{
			if(targetExtensibleBehaviour != null)
			{
				targetExtensibleBehaviour.OnCriticalChanges -= OnTargetCriticalChanges;
				targetExtensibleBehaviour.OnExit -= OnTargetDestroy;
			}
		}

		private void TryAddListenerTargetChanges(GameObject _target)
		{
			// Only a timed action (timeAction greater than 0) subscribes. Instant actions keep no
			// listeners on the target.
			if(_target != null && timeAction > 0){
				targetExtensibleBehaviour = _target.GetInterface<IExtensibleBehaviour>();

				if(targetExtensibleBehaviour != null)
				{
					targetExtensibleBehaviour.OnCriticalChanges += OnTargetCriticalChanges;
					targetExtensibleBehaviour.OnExit += OnTargetDestroy;
				}
			}
		}
	}
}
