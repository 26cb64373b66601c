/*
 * Drives the shared state machine of humanoid gnomes. It holds a GnomeState value whose setter
 * notifies listeners, plus entry points through which outside effects (stun, electric shock,
 * caramel freeze, fear, fly, pig conversion, retention, dragging) interrupt the current task and
 * take over. Most Apply methods follow one order: cancel the current task, switch State, reset
 * progress and enable the effect's component. Their release branches return through ToMoveState
 * and TryChoiceAction. Retention is tracked separately in isRetentionNow, so ToState and
 * readyChoiceAction keep the gnome held until ApplyRetention(false). Fly and fear hand control to
 * their own components by disabling this one until they end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Torvalio;

/// <summary>
/// DestroyMeAfterDeath fetches ImpactReceivedBase with GetComponent, and these attributes make
/// Unity add it and the other two components whenever this component is added.
/// </summary>
[RequireComponent(typeof(Impacts.ImpactReceivedBase))]
[RequireComponent(typeof(DamageRecerver))]
[RequireComponent(typeof(MagnetToGround))]
public abstract class GnomeHumanoidAbstract : GnomeBase, I_StateOfBehaviour, IComparable<GnomeState>, IExtensibleBehaviour, IReceivedImpactFly
    {
        #region Interface
        public event Action OnExit;
        public event Action OnEnter;
        public event Action<int> OnChange;
        /// <summary>
        /// Raised after every actual State change, after OnChange; GnomeHumanoidToTarget subscribes
        /// to it on its current target to re-check its situation.
        /// </summary>
        public event Action OnCriticalChanges;
        public GnomeState State
        {
            get
            { return state; }
            set
            {
                // Assigning the current value does nothing, with no hook and no events. On a
                // change, OnChangeAIState sees the old and new state before the field is written,
                // then OnChange gets the new state as an int, and finally OnCriticalChanges fires.
                if (state != value)
                {
                    OnChangeAIState(state, value);
                    state = value;
                    if (OnChange != null)
                        OnChange((int)state);
                    if (OnCriticalChanges != null)
                        OnCriticalChanges();

                }
            }
        }

        public int GetState()
        { return (int)State; }
        /// <summary>
        /// While retention is active no new action is chosen, even when the base class reports
        /// ready.
        /// </summary>
        protected override bool readyChoiceAction { get { return base.readyChoiceAction && !isRetentionNow; } }
        #endregion

        #region Inspector fields
        // ##########################################
        [Header("Effects - States")]
        [SerializeField]
        MonoBehaviour caramelState;
        [SerializeField]
        EnemyFlyState FlyState;
        /// <summary>
        /// Stored by ApplyFly and invoked without a null check when the gnome lands, so ApplyFly
        /// callers must pass a non-null action.
        /// </summary>
        Action callBackExcuteExitState;
        /// <summary>
        /// Seconds of game time spent in TouchGroundFromFly before OnCompleteTouthGround restores
        /// normal control.
        /// </summary>
        const float timeStateTouchGround = 0.2f;
        [SerializeField]
        MonoBehaviour shokState;
        [SerializeField]
        FearStateBehaviour fearState;
        [SerializeField]
        MonoBehaviour pigState;
        #endregion


        #region Properties
        /// <summary>
        /// True for the freeze, shock, stun, drag and retention states, and whenever the retention
        /// flag is set, even if State has moved elsewhere.
        /// </summary>
        protected bool isRetentionEffect
        {
            get
            {
                return State == GnomeState.CaramelFreez ||
                    State == GnomeState.StartShock ||
                    State == GnomeState.LoopShock ||
                    State == GnomeState.ExitShok ||
                    State == GnomeState.StartStun ||
                    State == GnomeState.LoopStun ||
                    State == GnomeState.ExitStun ||
                    State == GnomeState.Dragable ||
                    State == GnomeState.Retention ||
                    isRetentionNow;
            }
        }
        #endregion
        #region Variables
        GnomeState state;
        /// <summary>
        /// Set and cleared only by ApplyRetention; ToState and readyChoiceAction read it.
        /// </summary>
        protected bool isRetentionNow;
        #endregion
        #region Multiton
        #endregion
        #region Unity API
        protected override void Awake()
        {
            // When no shock component is assigned in the Inspector, falls back to an
            // EnemyShokState on the same GameObject; if none exists, shokState stays null.
            if (shokState == null)
                shokState = GetComponent<EnemyShokState>();
        }

        protected override void Start()
        {
            base.Start();

            // The gnome starts in Move, or in Retention if the flag was already set.
            ToMoveState();
        }

        protected override void DestroyMeAfterDeath()
        {
            // OnExit lets listeners, such as a GnomeHumanoidToTarget tracking this gnome, drop it
            // as a target before destruction.
            if (OnExit != null)
                OnExit();
            // With a positive death time the gnome shows the Death state and stops receiving
            // impacts; otherwise the state is left as is.
            if (timeDeath > 0)
            {
                State = GnomeState.Death;
                GetComponent<Impacts.ImpactReceivedBase>().enabled = false;
            }

            base.DestroyMeAfterDeath();
        }

        #endregion

        /// <summary>
        /// Runs timeStateTouchGround after landing. It re-enables this component, which ApplyFly
        /// disabled, shuts off FlyState, picks a new action and then calls the callback that
        /// ApplyFly stored.
        /// </summary>
        void OnCompleteTouthGround()
        {
            enabled = true;
            FlyState.enabled = false;
            TryChoiceAction();
            callBackExcuteExitState();
        }
        #region Methods
        /// <summary>
        /// Hook for subclasses, called from the State setter before the new value is stored;
        /// currentState is the incoming value.
        /// </summary>
        protected virtual void OnChangeAIState(GnomeState previewState, GnomeState currentState)
        {

        }
        public override void TryCancelCurrentTask()
        {
            // Only a running action task is cancelled, and this happens before the base cancel
            // logic.
            if (actionTask.enabled)
                actionTask.Cancel();
            base.TryCancelCurrentTask();
        }

        protected override void ResetCurrentProgress() { }

        /// <summary>
        /// Passed to FlyState.Init as its exit callback; the order is cancel, reset, then land via
        /// ApplyRemoveFly.
        /// </summary>
        protected void OnExitFlyState()
        {
            TryCancelCurrentTask();
            ResetCurrentProgress();
            ApplyRemoveFly();
        }

        protected override void StartAction()
        {
            base.StartAction();
            // Instant actions, with a timeAction of 0 or less, leave State unchanged.
            if (actionTask.timeAction > 0) State = GnomeState.Action;
        }

        protected override void ToMoveState()
        {
            ToState(GnomeState.Move);


        }
        /// <summary>
        /// Retention wins over any requested state: while isRetentionNow is set, ToState(Move)
        /// yields Retention.
        /// </summary>
        protected virtual void ToState(GnomeState _state)
        {
            if (isRetentionNow)
                State = GnomeState.Retention;
            else
                State = _state;
        }

        public void ApplyConvertToPig(bool convert)
        {
            if (convert)
            {
                TryCancelCurrentTask();
                State = GnomeState.ConvertedInPig;
                ResetCurrentProgress();
                pigState.enabled = true;
            }
            else
            {
                pigState.enabled = false;
                ToMoveState();
                TryChoiceAction();
            }
        }

        public void ApplyConvertToAnotherContent()
        {
            ResetCurrentProgress();
        }

        /// <summary>
        /// newState selects a phase. 1 cancels work and enters StartStun, 2 sets LoopStun, 3 sets
        /// ExitStun, and 4 returns to Move and chooses an action; any other value does nothing.
        /// </summary>
        public void ApplyStun(int newState)
        {
            if (newState == 1)
            {
                TryCancelCurrentTask();
                State = GnomeState.StartStun;
                ResetCurrentProgress();
            }
            else if (newState == 2)
            {
                State = GnomeState.LoopStun;
            }
            else if (newState == 3)
            {
                State = GnomeState.ExitStun;
            }
            else if (newState == 4)
            {
                ToMoveState();
                TryChoiceAction();
            }
        }

        /// <summary>
        /// Freezing enables caramelState only after State and progress are set; thawing disables it
        /// first, then returns to Move and chooses an action.
        /// </summary>
        public virtual void ApplyFreez(bool state)
        {
            if (state)
            {
                TryCancelCurrentTask();
                State = GnomeState.CaramelFreez;
                ResetCurrentProgress();
                caramelState.enabled = state;
            }
            else
            {
                caramelState.enabled = state;
                ToMoveState();
                TryChoiceAction();
            }

        }

        /// <summary>
        /// Uses the same four phases as ApplyStun, and also enables shokState on phase 1 and
        /// disables it on phase 4; values outside 1 to 4 are ignored.
        /// </summary>
        public void ApplyElectroShock(int newState)
        {
            switch (newState)
            {
                case 1:
                    shokState.enabled = true;
                    TryCancelCurrentTask();
                    State = GnomeState.StartShock;
                    ResetCurrentProgress();
                    break;
                case 2:
                    State = GnomeState.LoopShock;
                    break;
                case 3:
                    State = GnomeState.ExitShok;
                    break;
                case 4:
                    shokState.enabled = false;
                    ToMoveState();
                    TryChoiceAction();
                    break;
            }

        }

        public void ApplyFly(Vector3 vectorForce, Action ExcuteExitState)
        {
            // A new push while already flying only upgrades the current flight and keeps the
            // callback stored by the first push.
            if (State == GnomeState.Fly)
            {
                FlyState.UpgradeState(vectorForce);
            }
            else
            {
                TryCancelCurrentTask();
                State = GnomeState.Fly;
                ResetCurrentProgress();
                // This component is disabled so FlyState alone drives the gnome until its exit
                // callback, OnExitFlyState, runs.
                this.enabled = false;
                FlyState.Init(vectorForce, OnExitFlyState);
                FlyState.enabled = true;
                callBackExcuteExitState = ExcuteExitState;
            }
        }
        /// <summary>
        /// Enters TouchGroundFromFly and schedules OnCompleteTouthGround after 0.2 seconds of game
        /// time.
        /// </summary>
        void ApplyRemoveFly()
        {
            State = GnomeState.TouchGroundFromFly;
            StartCoroutine(CallMetodAfterWaitTime(OnCompleteTouthGround, timeStateTouchGround));
        }

        public void ApplyFear(GameObject sourceFear)
        {
            // An active fear only switches to the new source. Otherwise this component is disabled
            // and fearState takes over until CancelFear.
            if (fearState.enabled)
            {
                fearState.SetSourceFear(sourceFear);
            }
            else
            {
                TryCancelCurrentTask();
                State = GnomeState.Fear;
                ResetCurrentProgress();
                this.enabled = false;
                fearState.SetSourceFear(sourceFear);
                fearState.enabled = true;
            }

        }
        public void CancelFear()
        {
            this.enabled = true;
            fearState.enabled = false;
            TryChoiceAction();
        }

        /// <summary>
        /// Shifts the gnome directly by the given vector without touching its state or current
        /// task.
        /// </summary>
        public void ApplyReplaceFromFan(Vector3 replaceVector)
        {
            transform.position += replaceVector;
        }

        public virtual void ApplyToDragable()
        {
            TryCancelCurrentTask();
            ResetCurrentProgress();
            State = GnomeState.Dragable;
        }

        /// <summary>
        /// Disabling the collider keeps the carried gnome out of collisions.
        /// </summary>
        public void ApplyFlyWithItem()
        {
            State = GnomeState.FlyWithItem;
            TryCancelCurrentTask();
            GetComponent<Collider>().enabled = false;
        }

        public void ApplyRetention(bool activeState)
        {
            if (activeState)
            {
                // The flag is set before State so that ToState calls made during cancellation
                // still resolve to Retention. On release it is cleared first so that ToMoveState
                // really reaches Move.
                isRetentionNow = true;
                TryCancelCurrentTask();
                State = GnomeState.Retention;
                ResetCurrentProgress();
            }
            else
            {
                isRetentionNow = false;

                ToMoveState();
                TryChoiceAction();
            }
        }

        /// <summary>
        /// Drops the current task and progress and chooses anew, without assigning State directly.
        /// </summary>
        public void ReloadState()
        {
            TryCancelCurrentTask();
            ResetCurrentProgress();
            TryChoiceAction();
        }



        #endregion


        #region Additional methods
        //Корутина для ожидания выполнения определенного метода
        IEnumerator CallMetodAfterWaitTime(Action metod, float timeWait)
        {
            // Waits timeWait measured in TypeTime.GameTime before invoking metod.
            yield return new MyYield(timeWait, TypeTime.GameTime);
            metod();

        }

        #endregion

        #region Debug Methods
        /// <summary>
        /// ContextMenu entries let the four stun phases be triggered by hand from the component's
        /// menu in the Unity Inspector.
        /// </summary>
        [ContextMenu("ApplyStun1")]
        protected void ApplyStun1()
        {
            ApplyStun(1);
        }
        [ContextMenu("ApplyStun2")]
        protected void ApplyStun2()
        {
            ApplyStun(2);
        }
        [ContextMenu("ApplyStun3")]
        protected void ApplyStun3()
        {
            ApplyStun(3);
        }
        [ContextMenu("ApplyStun4")]
        protected void ApplyStun4()
        {
            ApplyStun(4);
        }
        #endregion

        /// <summary>
        /// Compares the current State with other using the priority table below, which is rebuilt
        /// on every call. Equal states give 0; otherwise the result is 1 if the current priority is
        /// strictly higher, else -1. For example, LoopShock (100) against Fly (80) returns 1, while
        /// Move (2) against Fly returns -1. States without an entry, such as Action or Idle, get
        /// the default int of 0, so two different unlisted states compare as -1.
        /// </summary>
        public int CompareTo(GnomeState other)
        {
            var dictionaryPriority = new Dictionary<int, int>();
            dictionaryPriority.Add((int)GnomeState.Move, 2);
            dictionaryPriority.Add((int)GnomeState.Fly, 80);
            dictionaryPriority.Add((int)GnomeState.TouchGroundFromFly, 1);
            dictionaryPriority.Add((int)GnomeState.StartShock, 90);
            dictionaryPriority.Add((int)GnomeState.LoopShock, 100);
            dictionaryPriority.Add((int)GnomeState.ExitShok, 3);
            dictionaryPriority.Add((int)GnomeState.StartStun, 4);
            dictionaryPriority.Add((int)GnomeState.LoopStun, 5);
            dictionaryPriority.Add((int)GnomeState.ExitStun, 6);
            dictionaryPriority.Add((int)GnomeState.CaramelFreez, 7);
            dictionaryPriority.Add((int)GnomeState.Fear, 8);
            dictionaryPriority.Add((int)GnomeState.ConvertedInPig, 9);
            dictionaryPriority.Add((int)GnomeState.Retention, 10);
            dictionaryPriority.Add((int)GnomeState.Dragable, 11);
            dictionaryPriority.Add((int)GnomeState.Death, 12);
            dictionaryPriority.Add((int)GnomeState.FlyWithItem, 13);


            if (other == State)
                return 0;
            else if (dictionaryPriority.GetValueOrDefault((int)state) > dictionaryPriority.GetValueOrDefault((int)other))
                return 1;
            else
                return -1;
        }
    }
