namespace Mechanism
{
    using Torvalio;
    using Mechanism;
    using SearchTargets;
    using UnityEngine;

    /// <summary>
    /// Модуль AI пушки, которая стреляет снарядами.
    /// </summary>
    public abstract class AiCannon : AiTower
    {
        [SerializeField] Projectile projectilePrefab;

        /// <summary>
        /// Ссылка на Rigitbody снаряда.
        /// </summary>
        Rigidbody bodyOfProjectile;

        /// <summary>
        /// Угол стрельбы.
        /// </summary>
        [SerializeField] float angleShooting = 45;

        protected override void Attack()
        {
            base.Attack();
            // A projectile is created here only when none exists. AiCannonBomb makes the next one
            // itself after reload.
            if (bodyOfProjectile == null) MakeProjectile(); // Если не делалось ранее - создаём снаряд
            LaunchProjectile();
        }

        /// <summary>
        /// Создает объект снаряда и отделяет то, что не нужно от последнего.
        /// </summary>
        protected void MakeProjectile()
        {
            var projectile = Instantiate(projectilePrefab, PivotShot.position, PivotShot.rotation);
            bodyOfProjectile = projectile.gameObject.GetComponent<Rigidbody>();

            //--

            bodyOfProjectile.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;

            //--

            // Устанавливаем локальные отсчеты для соблюдения порядка в иерархии GameObjects.
            bodyOfProjectile.transform.parent = PivotShot;
            // Zeroing the local position after parenting keeps the projectile exactly at
            // PivotShot.
            bodyOfProjectile.transform.localPosition = Vector3.zero;

            // The projectile or one of its children must have a Collider. It stays off while the
            // projectile sits in the barrel.
            bodyOfProjectile.GetComponentInChildren<Collider>().enabled = false;

            var animatorProjectile = bodyOfProjectile.GetComponentInChildren<Animator>();

            if(animatorProjectile != null)
            {
                animatorProjectile.enabled = false;
            }
        }

        /// <summary>
        /// Запуск снаряда в цель.
        /// </summary>
        protected void LaunchProjectile()
        {
            // The trajectory is computed from the cannon's own position, not from PivotShot where
            // the projectile actually starts.
            Vector3 force = TorvalioPhysics.GetForceForParabolicToTarget(transform.position, target.transform.position, angleShooting);

            //--

            // Возвращем возможность двигаться.
            bodyOfProjectile.constraints = RigidbodyConstraints.None;

            //--

            // Отвязываем снаряд от пушки. Теперь, он свободно двигается.
            bodyOfProjectile.transform.parent = null; // (Родитель не работает с физикой)

            // The collider is turned back on only after the projectile is unparented, before it is
            // pushed.
            bodyOfProjectile.GetComponentInChildren<Collider>().enabled = true;
            // Толкаем в указанную сторону.
            bodyOfProjectile.AddForce(force * bodyOfProjectile.mass);
        }
    }

}
