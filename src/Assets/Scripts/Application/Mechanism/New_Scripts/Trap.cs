/*
 * A trap state machine that starts in ReadyForAttack and fires when its touch detector reports an
 * entry. The trap fires only if it is ready and its search strategy finds a target. Attack then
 * waits deleyAction seconds of game time before executing the assigned action. When the base
 * reports a completed reload, the trap enters Deactivation. Its state map then starts a
 * timeDeactivation wait that returns it to ReadyForAttack, closing the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mechanism
{
    [RequireComponent(typeof(Impacts.ImpactReceivedBase))]
	public class Trap : MechanismBase {
		#region Fields
		[SerializeField] protected GameObject nearestTarget;
		[SerializeField] protected SearchTargets.SearchBase strategySearchTargets;
        [SerializeField] private SomeAction.SomeActionBase action;
		[SerializeField] private ContainsDetector touchDetect;
		/// <summary>
		/// Game-time delay between Attack starting and action.Excute running.
		/// </summary>
		[SerializeField] private float deleyAction;
        /// <summary>
        /// Game-time length of the Deactivation phase before the trap is armed again.
        /// </summary>
        [SerializeField] private float timeDeactivation = 1.0f;
		#endregion

		#region Properties
        protected override Dictionary<MechanismState, System.Action> dictActionByState
        {
            get
            {
				// The Deactivation entry is added to the base map, so this state gets a handler
				// that starts the cooldown coroutine.
				var newDict = base.dictActionByState;

				newDict.Add(MechanismState.Deactivation,() => {
					StartCoroutine(ProgrammWaitDeActivationState());
				});

				return newDict;
            }
        }
		#endregion

		#region Methods
        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed while enabled and removed in OnDisable, so a disabled trap ignores
            // touches.
            touchDetect.onEnter += TouchDetect_onEnter;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            touchDetect.onEnter -= TouchDetect_onEnter;
        }

        void TouchDetect_onEnter ()
        {
			OnPush();
        }
        
        protected override void ApplyDefautState()
        {
            base.ApplyDefautState();
            State = MechanismState.ReadyForAttack;
        }

        protected void OnPush()
        {
            // Touches during Attack, reload or Deactivation are dropped rather than queued.
            if (State != MechanismState.ReadyForAttack) return;
            if (!ChekRelevanceOfTarget()) return;

            Attack();
        }

        protected override void OnCompleteReload()
        {
            base.OnCompleteReload();
            State = MechanismState.Deactivation;
        }
        
        IEnumerator ProgrammWaitDeActivationState()
        {
            // Both coroutines write the shared currentYieldInstruction field, so it holds
            // whichever wait started most recently.
            currentYieldInstruction = new MyYield(timeDeactivation, TypeTime.GameTime);
            yield return currentYieldInstruction;  
       
            State = MechanismState.ReadyForAttack;
        }

		protected override void Attack ()
		{
			base.Attack ();

			StartCoroutine(ProgrammWaitDeleyAction());

		}

        IEnumerator ProgrammWaitDeleyAction()
        {
            currentYieldInstruction = new MyYield(deleyAction, TypeTime.GameTime);
            yield return currentYieldInstruction;

            action.Excute();
        }

		/// <summary>
		/// проверяет цель на предмет актуальности.
		/// Если целей несколько - выбирает первую в очереди.
		/// </summary>
		/// <returns><c>true</c>, if relevance of target was chekrd, <c>false</c> otherwise.</returns>
		protected bool ChekRelevanceOfTarget()
		{
			// Returns false when no strategy is assigned or Find yields null or an empty array;
			// nearestTarget is only overwritten on success, so a previous target stays stored
			// otherwise.
			var finded = false;

			TargetInfo[] targets;

			if (strategySearchTargets)
			{
				targets = strategySearchTargets.Find();
				finded = targets != null && targets.Length > 0;

				if (finded)
				{
					nearestTarget = targets[0].target;
				}
			}
			else
			{
				targets = null;
			}

			return finded;
		}
		#endregion
	}
}
