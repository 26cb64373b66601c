/*
 * Swipe launcher that animates each new projectile upward before it can be fired. Once a
 * projectile is made, its collider and gravity are off and State is Initiation, which blocks
 * launching. After timeAnimUpProjectile of game time, State returns to ReadyForAttack and the
 * collider comes back, and launching restores gravity.
 */
using UnityEngine;
using System.Collections;

namespace Mechanism
{
    public class SwipeAnimated : Swipebase
    {
        [SerializeField]
        float timeAnimUpProjectile = 1f;

        string triggerOfState
        {
            get
            {
                // Animator triggers are named by the state's integer value written as text.
                return ((int)State).ToString();
            }
        }

        protected override void MakeNewProjectile ()
        {
            base.MakeNewProjectile();
            StartCoroutine(ProgrammAnimUpProjectile ());
        }

        IEnumerator ProgrammAnimUpProjectile ()
        {
            var _collider = projectileRigidbody.GetComponentInChildren<Collider>();
            // The collider stays off until the animation ends, so the rising projectile collides
            // with nothing.
            _collider.enabled = false;
            projectileRigidbody.useGravity = false;
            yield return new WaitForEndOfFrame();  // не успевает поместиться в матрице физики
            State = MechanismState.Initiation;
            var animOfProjectile = projectileRigidbody.GetComponentInChildren<Animator>();
            if(animOfProjectile != null)
            {
                // Read after State is set, so the trigger names the new state.
                animOfProjectile.SetTrigger(triggerOfState);
            }
            currentYieldInstruction = new MyYield(timeAnimUpProjectile, TypeTime.GameTime);
            yield return currentYieldInstruction;
            State = MechanismState.ReadyForAttack;
            if(animOfProjectile != null) // добавленно чтобы можно было убрать визуал проджектайла и мб расширить задачи анимированного свайпа
            {
                animOfProjectile.SetTrigger(triggerOfState);
            }
            _collider.enabled = true;
        }

        protected override void LaunchCurrentProjectile (Vector3 force)
        {
            base.LaunchCurrentProjectile(force);
            projectileRigidbody.useGravity = true;
        }
    }
}
