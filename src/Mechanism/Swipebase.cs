/*
 * Launches a projectile with a swipe and then reloads another. A swipe from raycastEventBySwipe is
 * accepted only while a projectile exists and State is not Initiation, Off or Reload. Launching
 * pushes the projectile, sets it up for removal and moves to Reload, whose timed wait ends in
 * OnCompleteReload making the next projectile. The projectile's own OnExcuteAction also sends the
 * launcher to Reload while the projectile is still unlaunched.
 */
using UnityEngine;
using System.Collections;

namespace Mechanism
{
	public class Swipebase : MechanismBase 
	{
        [SerializeField]
        RaycastEventBySwipe raycastEventBySwipe;
		[SerializeField]
		Transform pointShoot;
		
		[SerializeField]
		AudioClip clipSwipeSound;
		/// <summary>
		/// The current projectile, replaced each time MakeNewProjectile runs.
		/// </summary>
		protected Rigidbody projectileRigidbody; // instance
		[SerializeField]
		Rigidbody prefabProjectile;
        Projectile projectile;
		[SerializeField]
		AudioSource _audioSource;

		[Tooltip("Вектор корректировки направления запуска снаряда")]
		[SerializeField]
		Vector3 vectorModDirection; 
		[Tooltip("Коеффициент смешивания направления запуска снаряда и вектора корректировки")]
		[SerializeField]
		float powerModDirection = 0.5f;
        [SerializeField]
        float velosityImpulse = 600f;


		protected override void Awake()
		{
			base.Awake();
			if(_audioSource == null)
			{
				_audioSource = GetComponentInChildren<AudioSource>();
			}
		}
		
		protected override void Start ()
		{
			base.Start();
			raycastEventBySwipe.OnSwipe += OnSwipe;
		}

		protected virtual void OnSwipe(Vector3 force)
		{
			TryLaunchCurrentProjectile(force);
		}
        
        protected override void OnCompleteReload()
        {
            base.OnCompleteReload();
            // The base call runs first, so State is already ReadyForAttack when subclasses start
            // their projectile coroutines.
            MakeNewProjectile();
        }

		protected virtual void MakeNewProjectile()
		{
			// *make projectile
			projectileRigidbody = Instantiate(prefabProjectile, pointShoot.position, pointShoot.rotation);
            projectile = projectileRigidbody.GetComponent<Projectile>();
            projectile.OnExcuteAction += Projectile_OnExcuteAction;
		}

        private void Projectile_OnExcuteAction()
        {
            ToReloadState();
        }

        #region launch projectile
		protected virtual void TryLaunchCurrentProjectile(Vector3 force)
		{
			if(projectileRigidbody != null && State != MechanismState.Initiation && State != MechanismState.Off && State != MechanismState.Reload)
			{
				LaunchCurrentProjectile(force);
			}
		}

		protected virtual void LaunchCurrentProjectile(Vector3 force)
		{
            // Unsubscribing first keeps a launched projectile's action from forcing another
            // reload.
            projectile.OnExcuteAction -= Projectile_OnExcuteAction;
			// *play sound
			_audioSource.clip = clipSwipeSound;
			_audioSource.Play();
			// *inpulse on rigidbody
			var forceNormalized = Vector3.Lerp(force.normalized, vectorModDirection, powerModDirection);
			projectileRigidbody.AddForce(forceNormalized.normalized*velosityImpulse); // normalized - чтобы большые скорости нивелировались
			// The launched projectile gets a TimeDestructor with a delay of 5.
			projectileRigidbody.gameObject.AddComponent<TimeDestructor>().timeDeley = 5;
			
			ToReloadState(); // перезагружаем новый проджектайл как только залочатиили будет другое условия
		}

		private void ToReloadState()
		{
			State = MechanismState.Reload;
		}
		#endregion
		
		#region make new projectile

		protected override void ApplyDefautState ()
		{
			base.ApplyDefautState ();
			// After enabling, the launcher waits 0.5 s of game time, then becomes ready and makes
			// its first projectile.
			System.Action action = () => 
			{
				State = MechanismState.ReadyForAttack;
				MakeNewProjectile ();
			};
			StartCoroutine(CallAfterWait(action));
		}

		IEnumerator CallAfterWait(System.Action _action, float time = 0.5f)
		{
			yield return new MyYield(time, TypeTime.GameTime);
			_action();
		}
		#endregion
	}
}
