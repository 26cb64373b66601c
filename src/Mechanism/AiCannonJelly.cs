/*
 * Turns a touching jelly of the factory's colour into a cannon shot through a timed factory cycle.
 * A collision report from collisionEventHandler is checked against the factory phase and the
 * jelly's colour. An accepted jelly is locked in place, stripped of its colliders and pulled
 * toward pointInputJelly while three chained coroutines step the factory through Starting, Work
 * and Ending before MakeProjectile is called. The factory phase lives in stateOfFactory and
 * OnChangeState keeps it in step with the mechanism State. A finished reload returns both to Idle
 * and Initiation so the next jelly can be accepted.
 */
using UnityEngine;
using System.Collections;

namespace Mechanism
{
	public class AiCannonJelly : AiCannon
	{
	    [SerializeField]
	    private FactoryItems stateOfFactory;
		[SerializeField]
		InitiativeSourceBase collisionEventHandler;
		[SerializeField]
		Transform pointInputJelly;
		[SerializeField]
		AudioClip soundBanStartWork;
		/// <summary>
		/// The jelly being processed, set when one is accepted; its GameObject is destroyed when
		/// the Work phase begins, so later steps must not touch it.
		/// </summary>
		JellyNormal jellyInWork;
		/// <summary>
		/// Cached transform that Fixed_Update moves during Starting; it has to be assigned before
		/// the factory enters Starting.
		/// </summary>
		Transform jellyInWorkTransform;
        [SerializeField]
        AudioSource _audioSource;
		
		[Header("factory")]
		[SerializeField]
		float timeStartingWork = 1;
		[SerializeField]
		float timeWork = 2;
		[SerializeField]
		float timeEndingWork = 1;
		/// <summary>
		/// Distance moved per Fixed_Update call, not per second: at 2, a jelly 5 units away reaches
		/// pointInputJelly after three calls (2, 2, 1), since MoveTowards never overshoots.
		/// </summary>
		[SerializeField]
		float speedAttractionJelly = 2;

		/// <summary>
		/// The factory phase is stored on stateOfFactory rather than in this class, so every read
		/// and write goes through that component.
		/// </summary>
		AICannonJellyState.FactoryState StateFactory
		{
			get
			{
				return stateOfFactory.State;
			}
			set
			{
				stateOfFactory.State = value;
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			collisionEventHandler.OnActionObject += OnCollisionJelly; 
		}

		protected override void Start()
		{
			base.Start();
			// Re-applies the defaults after base.Start so the cannon ends startup in Idle and
			// Initiation, whatever state the base start left it in.
			ApplyDefautState();
		}

		protected override void ApplyDefautState()
		{
			base.ApplyDefautState();
			StateFactory = AICannonJellyState.FactoryState.Idle;
			State = MechanismState.Initiation;
		}
		
		protected override void OnCompleteReload ()
		{
			base.OnCompleteReload();
			// After a reload the factory waits for a new jelly instead of going back to
			// ReadyForAttack, so each shot needs another jelly.
			StateFactory = AICannonJellyState.FactoryState.Idle;
			State = MechanismState.Initiation;
		}

		void OnCollisionJelly(GameObject obj)
		{
			// Objects without a JellyNormal are logged and ignored, and the refusal sound is not
			// played for them.
			var jelly = obj.GetComponent<JellyNormal>();
			if (jelly == null) 
			{
				Debug.LogWarning ("завода коснулась не желе, необходимо убрать возможность касания других обьектов в матрице физики");
				return;
			}
			var isJellyCanWork = jelly.State != JellyState.InFactory;
			var isFactoryInIdle = StateFactory == AICannonJellyState.FactoryState.Idle;
			var isJellyOfColorFactory = jelly.Color == stateOfFactory.Color;
			// A jelly is accepted only when the factory is Idle, the jelly is not already
			// InFactory and its colour matches the factory. Any other jelly, including one
			// arriving while the factory is busy, gets the refusal sound.
			if (jelly != null && isFactoryInIdle && isJellyCanWork && isJellyOfColorFactory) // if app take work
			{
				BuilderFXAsPool.MakeByType(TypeParticleSystem.FxMixJelly, ColorsOptions.GetColorByTypeColor(jelly.Color), pointInputJelly.position, pointInputJelly.rotation);
				jellyInWork = jelly;
				// Marking it InFactory makes any later touch by the same jelly fail the
				// isJellyCanWork check.
				jellyInWork.State = JellyState.InFactory;
				jellyInWorkTransform = jellyInWork.transform;
				// *disable collision
				var allCollider = jellyInWork.GetComponentsInChildren<Collider>();
				for (int iCollider = 0; iCollider < allCollider.Length; iCollider++) 
				{
					Destroy (allCollider[iCollider]); // because work of factory cause the fix of collidion of jelly in move colliders, a secon reason for that is because collider disable bouncing jelly	
				}
				// The coroutine runs up to its first yield right here, so StateFactory is already
				// Starting when this call returns and the next Fixed_Update starts pulling the
				// jelly.
				StartCoroutine (ProgrammStartingWork());
				// *make constraint position
				var rigidbodyOfJelly = jellyInWork.GetComponent<Rigidbody>();
				// Freezing every axis stops physics from moving the jelly, so only the pull in
				// Fixed_Update positions it.
				if (rigidbodyOfJelly != null)
				{
					rigidbodyOfJelly.constraints = 
	                    RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
	                    RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
				}
			}
			else
			{
				_audioSource.clip = soundBanStartWork;
				_audioSource.Play();
				Debug.LogWarning ("play sound message what not imposable starting work");
			}
		}
		
		protected override void Fixed_Update() 
		{
			base.Fixed_Update();
			// Only Starting pulls the jelly; from Work on the jelly is destroyed and its transform
			// is no longer touched.
			if (StateFactory == AICannonJellyState.FactoryState.Starting) {
				jellyInWorkTransform.position = Vector3.MoveTowards(jellyInWorkTransform.position, pointInputJelly.position, speedAttractionJelly);
			}
		}

		IEnumerator ProgrammStartingWork()
		{
			StateFactory = AICannonJellyState.FactoryState.Starting;
			currentYieldInstruction = new MyYield(timeStartingWork, typeTime);
			yield return currentYieldInstruction;
			StartCoroutine (ProgrammProcessWork ());
		}
		
		IEnumerator ProgrammProcessWork()
		{
			// The FX uses the jelly's colour and position, so it has to run before the jelly is
			// destroyed below.
			BuilderFXAsPool.MakeByType(TypeParticleSystem.FxMixJelly, ColorsOptions.GetColorByTypeColor(jellyInWork.Color), jellyInWorkTransform.position, jellyInWorkTransform.rotation);
			StateFactory = AICannonJellyState.FactoryState.Work;
			Destroy (jellyInWork.gameObject);
			currentYieldInstruction = new MyYield(timeWork, typeTime);
			yield return currentYieldInstruction;
			StartCoroutine (ProgrammEndingWork ());
		}
		
		IEnumerator ProgrammEndingWork()
		{
			StateFactory = AICannonJellyState.FactoryState.Ending;
			currentYieldInstruction = new MyYield(timeEndingWork, typeTime);
			yield return currentYieldInstruction;
			// Set here directly, and again by OnChangeState when State becomes ReadyForAttack.
			StateFactory = AICannonJellyState.FactoryState.ReadyForAttack;

			State = MechanismState.ReadyForAttack;
			MakeProjectile ();
		}

		/// <summary>
		/// Mirrors mechanism states onto factory phases. Initiation and Off leave the factory phase
		/// unchanged, which is why a completed reload sets Idle itself.
		/// </summary>
		protected override void OnChangeState(MechanismState previousState, MechanismState currentState)
		{
			base.OnChangeState(previousState, currentState);
			if (currentState == MechanismState.ReadyForAttack) {
				StateFactory = AICannonJellyState.FactoryState.ReadyForAttack;
			}
			else if (currentState == MechanismState.Attack) {
				StateFactory = AICannonJellyState.FactoryState.Attack;
			}
			else if (currentState == MechanismState.Reload) {
				StateFactory = AICannonJellyState.FactoryState.Reload;
			}
		}
	}
}
