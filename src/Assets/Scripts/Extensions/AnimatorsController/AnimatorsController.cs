/*
 * Shared base for components that drive a set of animators from a source behaviour. Awake falls
 * back to child animators when none are assigned. SpeedAnimation reads the first animator's speed
 * and writes value × coeffSpeedAnim to all of them. As a pause recipient, it stores the speed and
 * freezes it at zero on pause, then restores it when time resumes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Torvalio;

namespace Torvalio.AnimatorsController
{
    // Пребовния к контролеру
    // 1 Скорость анимации
    // 2 конроль над анимацией

	public abstract class AnimatorsController: MonoBehaviour, IRecipientChangePause
	{
        [SerializeField] protected MonoBehaviour sourceBehaviour;
        [SerializeField] protected Animator[] animators;

        public float SpeedAnimation
        {
            get
            {
                // Reads only the first animator and falls back to 1 when the array is empty or
                // that entry is missing; the result includes coeffSpeedAnim.
                if (animators != null && animators.Length > 0)
                {
                    if (animators[0] != null)
                    {
                        return animators[0].speed;
                    }

                    return 1;
                }

                return 1;
            }
			set
            {
                if (animators != null && animators.Length > 0)
                {
                    for (int i = 0; i < animators.Length; i++)
                    {
                        // Missing entries are skipped so one null slot does not block the rest.
                        if (animators[i] != null)
                            animators[i].speed = value * coeffSpeedAnim;
                    }
                }
                else
                {
                    Debug.LogError("Невозможно установить скорость анимации, ссылка на аниматоры пуста - " + gameObject.transform.root.name);
                }
            }
        }

        virtual protected void Awake()
        {
            if (sourceBehaviour == null)
            {
                Debug.LogError("не назначен sourceBehaviour");
            }

            if (animators == null)
            {
                Debug.LogWarning("компонент Animator не назначен в инспекторе");
                // Only a null array triggers the child search; an assigned but empty array is kept
                // and only warned about.
                animators = this.GetComponentsInChildren<Animator>();
            }

            if (animators == null)
            {
                Debug.LogError("не найден Animator");
            }
            else if (animators.Length == 0)
            {
                Debug.LogWarningFormat(this.gameObject, "Format 1", "animators missing");
            }
        }
        public void Start(){ }

        virtual protected void OnEnable(){ }

        virtual protected void OnDisable(){}

        public void SetAnimators(params Animator[] _animators)
        {
            if (_animators != null && _animators.Length > 0)
            {
                // Null or empty input leaves the current animators untouched.
                animators = _animators;
            }
            else
            {
                Debug.LogWarning("Аниматоры не назначены ! нулевая ссылка");
            }
        }

        public void AddAnimators(params Animator[] _animators)
		{
            if (_animators != null && _animators.Length > 0)
            {
                // Copies the existing array into a list so the new animators are appended after
                // it.
                var tempList = animators.ToList();

                tempList.AddRange(_animators);

                animators = tempList.ToArray();
            }
            else
            {
                Debug.LogWarning("Аниматоры не назначены ! нулевая ссылка");
            }
        }

        // фримз аниматоры

        protected float previeSpeedAnim = -1;

        /// <summary>
        /// When false, pause and resume leave animator speeds untouched.
        /// </summary>
        [SerializeField] private bool freezSpeedAnimByPause = true;
        /// <summary>
        /// Multiplier applied on every speed write, so the speed shown to callers differs from the
        /// logical speed by this factor.
        /// </summary>
        [SerializeField] private float coeffSpeedAnim = 1;

        private void Pause()
        {
            if (freezSpeedAnimByPause)
            {
                // The stored speed is divided by the coefficient because the setter multiplies
                // again. With coeff 2 and animator speed 2, this stores 1, and resuming writes
                // 1×2=2.
                previeSpeedAnim = SpeedAnimation / coeffSpeedAnim;
                SpeedAnimation = 0;
            }
        }

        private void UnPause()
        {
            if (freezSpeedAnimByPause)
            {
                SpeedAnimation = previeSpeedAnim;
            }
        }

        public void OnPauseTime()
        {
            Pause();
        }

        public void OnPlayTime()
        {
            UnPause();
        }
    }
}
