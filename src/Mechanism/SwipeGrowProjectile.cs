/*
 * Swipe launcher whose waiting projectile grows in power and size until it is launched. A
 * coroutine ticks every 0.1 s of game time, raising power from minPowerProjectile toward
 * maxPowerProjectile over timeGrowthPower and scaling the projectile between minScaleFX and
 * maxScaleFX. Launching passes the power reached to the projectile's ActionToTargetsBase and
 * resets the counters. The grow wait is paused and resumed together with the base wait.
 */
using UnityEngine;
using System.Collections;
using Impacts;

namespace Mechanism
{
    [RequireComponent(typeof(ImpactReceivedBase))]
    public class SwipeGrowProjectile : Swipebase
    {
        [SerializeField]
        float maxPowerProjectile = 1;
        [SerializeField]
        float minPowerProjectile = 0.1f;
        [SerializeField]
        float timeGrowthPower = 6;
        [SerializeField]
        float maxScaleFX = 1;
        [SerializeField]
        float minScaleFX = 0.3f;
        private float currentPowerProjectile = 0f;
        /// <summary>
        /// Where the current power lies between min and max, from 0 to 1; with the defaults, a
        /// power of 0.55 gives 0.5.
        /// </summary>
        private float coeffPowerModifications
        {
            get
            {
                return (currentPowerProjectile - minPowerProjectile)/(maxPowerProjectile - minPowerProjectile);
            }
        }
        private float timePassed = 0f;
        /// <summary>
        /// Kept apart from currentYieldInstruction, so the pause overrides have to handle it
        /// themselves.
        /// </summary>
        MyYield yieldWaitGrowProjectile;

        protected override void Fixed_Update()
        {
            base.Fixed_Update();
        }

        protected override void ApplyPauseToBehaviour()
        {
            base.ApplyPauseToBehaviour();
            if (yieldWaitGrowProjectile != null)
            {
                yieldWaitGrowProjectile.isPause = true;
            }
        }

        protected override void RemovePauseFromBehaviour()
        {
            base.RemovePauseFromBehaviour();
            if (yieldWaitGrowProjectile != null)
            {
                yieldWaitGrowProjectile.isPause = false;
            }
        }

        protected override void MakeNewProjectile()
        {
            base.MakeNewProjectile();
            StartCoroutine(ProgrammGrowProjectile ());
        }

        IEnumerator ProgrammGrowProjectile()
        {
            float timeOneFrame = 0.1f;
            yieldWaitGrowProjectile = new MyYield(timeOneFrame, TypeTime.GameTime);
            // Runs in every state except Initiation and Reload, so the switch to Reload on launch
            // ends the loop at the next tick.
            while (State == MechanismState.ReadyForAttack || (State != MechanismState.Initiation && State != MechanismState.Reload))
            {
                // Each tick adds a fixed 0.1 to match the 0.1 wait, and Lerp clamps at 1, so with
                // the defaults power reaches its maximum after 60 ticks, or 6 seconds.
                timePassed += timeOneFrame;
                var coeffPower = timePassed/timeGrowthPower;
                currentPowerProjectile = Mathf.Lerp(minPowerProjectile, maxPowerProjectile, coeffPower);
                // With the defaults, halfway (power 0.55) gives a scale of 0.3 + 0.7 × 0.5 = 0.65.
                var targetScale = minScaleFX + (maxScaleFX - minScaleFX)* coeffPowerModifications;
                projectileRigidbody.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
                yieldWaitGrowProjectile.ResetTimer ();
                yield return yieldWaitGrowProjectile;
            }
            yield return new WaitForEndOfFrame(); // не успевает добавиться в матрицу физики
            timePassed = 0;
        }

        protected virtual void OnDestroy()
        {
            if (projectileRigidbody != null)
            {
                // Destroys the projectile still held when the launcher itself is destroyed.
                Destroy(projectileRigidbody.gameObject);
            }
        }

        protected override void LaunchCurrentProjectile(Vector3 force)
        {
            base.LaunchCurrentProjectile(force);
            // The projectile needs an ActionToTargetsBase in its children to receive the power.
            projectileRigidbody.GetComponentInChildren<ActionToTargetsBase>().ApplyPowerModImpact(currentPowerProjectile);
            currentPowerProjectile = 0;
            StopCoroutine("ProgrammGrowProjectile");
            timePassed = 0;
        }
        
    }
}
