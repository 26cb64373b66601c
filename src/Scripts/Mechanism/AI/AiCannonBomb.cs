namespace Mechanism
{
    using Torvalio;
    using SearchTargets;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Модуль AI пушки, которая стреляет снарядами типа "Бомба".
    /// </summary>
    public class AiCannonBomb : AiCannon
    {
        /// <summary>
        /// Ждет конца перезарядки и делает следующий снаряд.
        /// </summary>
        MyYield waitMakeProjectile;

        protected override void ApplyDefautState()
        {
            base.ApplyDefautState();
            // This gives the first attack a ready projectile, so Attack does not need to create
            // one.
            MakeProjectile(); // Создаем снаряд до начала атаки.

        }

        protected override void OnCompleteAttack()
        {
            base.OnCompleteAttack();
            StartCoroutine(Coroutine_WaitEndMakeProjectile());
        }

        /// <summary>
        /// Ждет половину перезарядки и создает снаряд.
        /// </summary>
        IEnumerator Coroutine_WaitEndMakeProjectile()
        {

            // The projectile is rebuilt halfway through the reload. With timeReload 2, it appears
            // after 1 second.
            float timeWait = (timeReload / 2); 

            waitMakeProjectile = new MyYield(timeWait, TypeTime.GameTime);
            yield return waitMakeProjectile;


            MakeProjectile();
        }

        protected override void ApplyPauseToBehaviour()
        {
            base.ApplyPauseToBehaviour();
            // Pausing is forwarded to the wait object so that the rebuild delay stops too.
            if (waitMakeProjectile != null)
            {
                waitMakeProjectile.isPause = true;
            }
        }
        protected override void RemovePauseFromBehaviour()
        {
            base.RemovePauseFromBehaviour();
            if (waitMakeProjectile != null)
            {
                waitMakeProjectile.isPause = false;
            }
        }
    }

}
