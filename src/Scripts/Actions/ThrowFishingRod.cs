/*
 * Runs a fishing-rod throw at the target as a chain of states reported through OnChange. After
 * timeStartingThrow the hook is aimed and released. Its hit report catches the target only for a
 * successful hit within minDistanceForSuccessHooked, and either way a move task pulls the hook
 * back after timeStartingAttraction. On arrival a caught object goes from the hook inventory to
 * the character inventory, and the action succeeds only if something was caught. Action animator
 * controllers replace the usual ones at start and are restored on return or cancel.
 */
using System;
using System.Collections;
using Torvalio;
using Torvalio.AnimatorsController;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/ThrowFishingRod")]
	public class ThrowFishingRod : ToTarget, I_StateOfBehaviour
	{
		/// <summary>
		/// States reach listeners as ints through OnChange and GetState, so the order of the
		/// members fixes their numbers: None is 0 and AttractionHook is 4.
		/// </summary>
		public enum StateThrowFishingRod {None, Starting, ForwardFlyHook, AttractionHookStarting, AttractionHook}

		[Header("Override animators")]
		[SerializeField] private Animator animatorCharacter;
		[SerializeField] private Animator animatorItem;
		[SerializeField] private RuntimeAnimatorController animatorForActionCharacter;
		[SerializeField] private RuntimeAnimatorController animatorForActionItem;
		private RuntimeAnimatorController previousAnimatorCharacter, previousAnimatorItem;
		[SerializeField] private AnimatorsController animationControllerCharacter;

		[Header("Generate path line")]
		[SerializeField] private MonoBehaviour pathForward;
		[SerializeField] private MonoBehaviour pathBack;
		[SerializeField] private MonoBehaviour pathAllignment;
		[SerializeField] private TransformTask taskMoveHookBack;
		[SerializeField] private Character3DInventory hookInventory;
		[SerializeField] private Character3DInventory characterInventory;
		[SerializeField] private Hook hook;
		[SerializeField] private Transform pivotHook;
		private StateThrowFishingRod state;

		/// <summary>
		/// This event fires only when State actually changes value.
		/// </summary>
		public event Action<int> OnChange;

		[SerializeField] private float timeStartingThrow = 1;
		[SerializeField] private float timeStartingAttraction = 1;
		/// <summary>
		/// The value is a world distance between the hook and the target at the moment of the hit.
		/// </summary>
		private float minDistanceForSuccessHooked = 1.5f;

		public StateThrowFishingRod State
		{
			get { return state; }
			set
			{
				if(state != value)
				{
					state = value;

					if(OnChange != null)
					{
						OnChange((int) value);
					}
				}
			}
		}

		public int GetState()
		{
			return (int)State;
		}

		protected override void Awake()
		{
			base.Awake();
			// The hook is parented to the pivot so it follows the rod while at rest.
			hook.transform.parent = pivotHook;
		}

		protected override void Update()
		{
			base.Update();

			if(State == StateThrowFishingRod.Starting)
			{
				// During Starting the hook is pinned to the pivot every frame, before the throw
				// releases it.
				hook.transform.position = pivotHook.position;
			}
		}

		/// <summary>
		/// Items still on the hook are released when this component is destroyed.
		/// </summary>
		private void OnDestroy()
		{
			TryDisconectObjectsFromHook();
		}

		public override void StartAction(GameObject _target, Action<bool> _callBack)
		{
			base.StartAction(_target, _callBack);
			SetPreviousAnimatorControllers();
			State = StateThrowFishingRod.Starting;
			StartCoroutine(ExcuteAfterWait(ExcuteThrowHook, timeStartingThrow));
		}

		/// <summary>
		/// The animators are restored before base.ReturnControl, which then removes the target
		/// listeners and clears Target.
		/// </summary>
		protected override void ReturnControl(bool success)
		{
			RevertPreviousAnimatorControllers();
			base.ReturnControl(success);
		}

		public override void Cancel()
		{
			// After the base cancel, the state returns to None, the animators are restored,
			// anything hooked is released and the line is reset to rest.
			base.Cancel();
			State = StateThrowFishingRod.None;
			RevertPreviousAnimatorControllers();
			TryDisconectObjectsFromHook();
			ResetFishingLine();
		}

		/// <summary>
		/// Losing the target does not fail the action at once as the base class does. Hook hits are
		/// ignored and the hook is pulled back empty, so the action ends later through
		/// OnCompleteMoveHookBack.
		/// </summary>
		protected override void OnTargetDestroy()
		{
			TryRemoveListenerTargetChanges();
			hook.OnHitCollider -= OnHitHook;
			FailHooked();
		}

		protected override void OnTargetCriticalChanges()
		{
			TryRemoveListenerTargetChanges();
			hook.OnHitCollider -= OnHitHook;
			FailHooked();
		}

		protected override void ReturnFailedAction()
		{
			base.ReturnFailedAction();
			hook.OnHitCollider -= OnHitHook;
		}

		protected override void ReturnSuccessAction()
		{
			base.ReturnSuccessAction();
			hook.OnHitCollider -= OnHitHook;
		}

		private void TryDisconectObjectsFromHook()
		{
			if(!hookInventory.isEnventoryEmpty)
			{
				hookInventory.RemoveAllItems();
			}
		}

		private void OnHitHook(bool success)
		{
			// Example: a successful hit 1.2 units from the target catches it. A hit 1.6 away, or a
			// hit reported as unsuccessful, starts an empty pull back.
			float distance = Vector3.Distance(hook.transform.position, Target.transform.position);

			if(distance <= minDistanceForSuccessHooked && success)
			{
				SuccessHooked();
				return;
			}

			FailHooked();
		}

		private void SuccessHooked()
		{
			ExcuteAttractionHookStarting();
			// Target listeners are removed first, so critical-change or exit events from the
			// caught object no longer reach this action.
			TryRemoveListenerTargetChanges();
			hookInventory.AddItemToSlot(Target);
		}

		private void FailHooked()
		{
			ExcuteAttractionHookStarting();
		}

		private void ResetFishingLine()
		{
			hook.OnHitCollider -= OnHitHook;
			taskMoveHookBack.Cancel();
			hook.transform.position = pivotHook.position;
			hook.transform.rotation = pivotHook.rotation;
			pathAllignment.enabled = false;
			pathForward.enabled = false;
			pathBack.enabled = false;
			hook.enabled = false;
			// At rest the pivot faces straight down. The hook is then reparented with zero local
			// offsets so it sits exactly on the pivot.
			pivotHook.rotation = Quaternion.LookRotation(Vector3.down);
			hook.transform.parent = pivotHook;
			hook.transform.localPosition = Vector3.zero;
			hook.transform.localRotation = Quaternion.identity;
		}

		private void ExcuteThrowHook()
		{
			State = StateThrowFishingRod.ForwardFlyHook;
			// Hits are subscribed on each throw and removed again by ResetFishingLine and by the
			// return and target-loss handlers.
			hook.OnHitCollider += OnHitHook;
			// The pivot is aimed at the target before the hook copies its pose. The hook is then
			// reparented to this object, so later pivot motion does not carry it.
			pivotHook.LookAt(Target.transform.position);
			hook.transform.parent = transform;
			hook.transform.position = pivotHook.position;
			hook.transform.rotation = pivotHook.rotation;
			pathAllignment.enabled = true;
			pathForward.enabled = true;
			pathBack.enabled = false;
			hook.enabled = true;
		}

		private void ExcuteAttractionHookStarting()
		{
			// The magnet is switched on here and off again when the hook arrives back.
			hook.SetEnableMagnetToGround(true);
			State = StateThrowFishingRod.AttractionHookStarting;
			StartCoroutine(ExcuteAfterWait(ExcuteAttractionHook, timeStartingAttraction));
		}

		private void ExcuteAttractionHook()
		{
			State = StateThrowFishingRod.AttractionHook;
			hook.enabled = false;
			pathForward.enabled = false;
			pathAllignment.enabled = false;
			pathBack.enabled = true;
			taskMoveHookBack.ControlTransform = hook.transform;
			// The move task drives the hook's own transform back toward this object.
			taskMoveHookBack.Setup(transform, OnCompleteMoveHookBack);
		}

		private void OnCompleteMoveHookBack()
		{
			State = StateThrowFishingRod.None;
			hook.SetEnableMagnetToGround(false);
			RevertPreviousAnimatorControllers();
			ResetFishingLine();

			// The result depends only on whether the hook inventory holds something when the hook
			// arrives.
			if(!hookInventory.isEnventoryEmpty)
			{
				GameObject item = hookInventory.TakeItemFromSlot(StateItem.inActionProcess, transform);
				characterInventory.AddItemToSlot(item);
				ReturnControl(true);
			}
			else
			{
				ReturnControl(false);
			}
		}

		private void SetPreviousAnimatorControllers()
		{
			animationControllerCharacter.enabled = true;
			// The current controllers are saved before the action controllers are assigned, so
			// RevertPreviousAnimatorControllers can restore them.
			previousAnimatorCharacter = animatorCharacter.runtimeAnimatorController;
			previousAnimatorItem = animatorItem.runtimeAnimatorController;
			animatorCharacter.runtimeAnimatorController = animatorForActionCharacter;
			animatorItem.runtimeAnimatorController = animatorForActionItem;
		}

		private void RevertPreviousAnimatorControllers()
		{
			hook.transform.parent = pivotHook;
			animatorCharacter.runtimeAnimatorController = previousAnimatorCharacter;
			animatorItem.runtimeAnimatorController = previousAnimatorItem;
			animationControllerCharacter.enabled = false;
		}

		/// <summary>
		/// Waits for PauseManager's wait coroutine to finish, then calls metod. Both timed state
		/// steps use it.
		/// </summary>
		private IEnumerator ExcuteAfterWait(Action metod, float time)
		{
			yield return StartCoroutine(PauseManager.WaitForSeconds(time));
			metod();
		}
	}
}
