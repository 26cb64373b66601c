/*
 * Shared state machine for mechanisms, where attack, reload and pause are all driven by the State
 * property. Setting State to a new value calls OnChangeState before the field is stored. Off
 * pauses the running MyYield and disables the component; any other state resumes it and, for
 * Attack or Reload, starts a timed coroutine. Those coroutines call OnCompleteAttack and
 * OnCompleteReload, which move to Reload and then ReadyForAttack, so one Attack loops back to
 * readiness. Enabling the component switches commponentsWork on and applies the subclass defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Mechanism
{
    public class MechanismBase : MonoBehaviourFixUpdate, IMechanismState, IExtensibleBehaviour, I_StateOfBehaviour
    {
        [SerializeField]
        Transform pivotShot; // if need to make prefab projectile
		[SerializeField]
		TypeParticleSystem fxOnAttack;
        /// <summary>
        /// The wait that is currently running. Pause and resume act on it, and a new Attack or
        /// Reload coroutine is refused while it is still waiting.
        /// </summary>
        protected MyYield currentYieldInstruction;

        public MechanismState state = MechanismState.ReadyForAttack;
        [SerializeField]
        protected float timeReload = 1;
        [SerializeField]
        protected float timeAttack = 1;
        [Tooltip("Компоненты работы - когда механизм включается они включаются вместе с ним и наоборот")]
        [SerializeField]
        Behaviour[] commponentsWork = new Behaviour[0];

        #region IExtensibleBehaviour
        // IExtensibleBehaviour is interface for state machine
        public event System.Action OnExit;
        public event System.Action OnEnter;
        public event System.Action OnCriticalChanges;
        public event System.Action<int> OnChange;
        #endregion

        /// <summary>
        /// Rebuilt on every read, so the busy check reflects the moment of access; OnChangeState
        /// reads it twice, and the second read decides which action runs.
        /// </summary>
        protected virtual Dictionary<MechanismState, System.Action> dictActionByState
        {
            get
            {
                // хак чтобы коритина могла стартовать толькогда степ - обычное изменение, если стоит в куртине работает
                bool isNotPrecessInWork = currentYieldInstruction == null || 
                    currentYieldInstruction != null && !currentYieldInstruction.keepWaiting;
                var dict = new Dictionary<MechanismState, System.Action>();
                // Entering Reload or Attack while a wait is still counting starts nothing, so
                // re-entering one of these states does not restart the timer.
                dict.Add(MechanismState.Reload, ()=>{if(isNotPrecessInWork) {StartCoroutine(ProgrammWaitReload());}});
                dict.Add(MechanismState.Attack, ()=>{if(isNotPrecessInWork) {StartCoroutine(ProgrammWaitAttack());}}); // чтобы при повороте башни не перезапускалась корутина
                return dict;
            }
        }
        
        protected Transform PivotShot
        {
            get 
            {
                // Falls back to the mechanism's own transform when no pivot is assigned.
                return pivotShot != null ? pivotShot : transform;
            }
			set
			{
				pivotShot = value;
			}
        }

        bool enableComponentsWork
        {
            set
            {
                for (int i = 0; i < commponentsWork.Length; i++)
                {
                    commponentsWork[i].enabled = value;
                }
            }
        }
		
		#region MonoBehaviur
        protected virtual void Awake()
        {

        }

        protected virtual void Start()
        {
            State = MechanismState.ReadyForAttack;
        }

		protected virtual void OnEnable()
		{
			// OnEnable runs before Start, so defaults are applied here first and again each time
			// the component is re-enabled, such as when it leaves Off.
			enableComponentsWork = true;
			ApplyDefautState ();
		}

		protected virtual void OnDisable()
		{
			enableComponentsWork = false;
		}
        #endregion
		protected override void Fixed_Update ()
		{
		}

		protected virtual void OnChangeState(MechanismState previousState, MechanismState currentState)
		{
			if (currentState == MechanismState.Off) 
			{
				ApplyPauseToBehaviour ();
				// Disabling the component triggers OnDisable, which turns commponentsWork off.
				enabled = false;
			} else 
			{
				RemovePauseFromBehaviour ();
				// Re-enabling a disabled component triggers OnEnable and so ApplyDefautState; an
				// already enabled component gets no callback.
				enabled = true;
				// Exequte action by state
				if(dictActionByState.ContainsKey(currentState))
				{
					dictActionByState[currentState].Invoke();
				}
			}
		}

        protected virtual void RemovePauseFromBehaviour()
        {
            if (currentYieldInstruction != null)
            {
                currentYieldInstruction.isPause = false;
            }
        }

        protected virtual void ApplyPauseToBehaviour()
        {
            if (currentYieldInstruction != null)
            {
                currentYieldInstruction.isPause = true;
            }
        }

        protected IEnumerator ProgrammWaitReload()
        {
            currentYieldInstruction = new MyYield(timeReload, typeTime);
            yield return currentYieldInstruction;
            OnCompleteReload();
        }

        protected IEnumerator ProgrammWaitAttack()
        {
            currentYieldInstruction = new MyYield(timeAttack, typeTime);
            yield return currentYieldInstruction;
            OnCompleteAttack();
        }

        protected virtual void Attack()
        {
            State = MechanismState.Attack;
			// None means no attack FX; any other type is spawned at PivotShot with the mechanism's
			// rotation.
			if(fxOnAttack != TypeParticleSystem.None)
			{
				BuilderFXAsPool.MakeByType(fxOnAttack, PivotShot.position, transform.rotation);
			}
        }

		protected virtual void OnCompleteReload()
		{
			State = MechanismState.ReadyForAttack;
		}

		protected virtual void OnCompleteAttack()
		{
			State = MechanismState.Reload;
		}

		protected virtual void ApplyDefautState()
		{

		}

        #region IMechanismState
        public virtual MechanismState State
        {
            get
            {
                return state;
            }
            set
            {
                // Assigning the current value does nothing. A change calls OnChangeState and
                // OnChange while state still holds the old value, and any State assignment made
                // during those calls is overwritten by this value afterwards.
                if (value != state)
                {
                    OnChangeState (state, value);
                    if (OnChange != null)
                    {
                        OnChange((int)value);
                    }
                }
                state = value;
            }
        }
        #endregion
        #region I_StateOfBehaviour
        public void DestroyMe()
        {
            // Listeners are notified through OnExit before destruction of the GameObject is
            // requested.
            if(OnExit != null)
            {
                OnExit();
            }
            Destroy(gameObject);
        }
        public int GetState()
        {
            return (int)State;
        }
        #endregion
    }
}
