/*
 * Clicking the object's collider temporarily multiplies the power of a linked ActionToTargetsBase.
 * A coroutine raises the power, waits a game-time interval, restores the multiplier to 1, and then
 * waits a reload interval before it accepts another click. Each change of the powered flag is
 * broadcast through OnChange as 101 (raised) or 100 (normal), and GetState reports the same codes.
 * Disabling the component pauses the current wait, and enabling it resumes the wait and repeats
 * the current state.
 */
using Torvalio;
using System;
using System.Collections;
using UnityEngine;

namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Mod/ChagePowerByClick"), RequireComponent(typeof(Collider))]
    public class ChagePowerByClick : MonoBehaviour, I_StateOfBehaviour
    {
        [Header("Technical")]
        [SerializeField]
        private ActionToTargetsBase impact;
        /// <summary>
        /// Not null from the start of the boost until the reload ends. The click handler uses it to
        /// refuse clicks during the reload, when PowerChanged is already false.
        /// </summary>
        private MyYield currentYieldInstruction;
        private bool powerChanged;
        [Header("Setting")]
        [SerializeField]
        private float time = 3;
        [SerializeField]
        private float timeReload = 5;
        [SerializeField, Tooltip("Коеффициент изменения мощности - если равно 1, то можность не изменится, если 2 мощность возрастет в два раза")]
        private float powerMod = 2;

        public bool PowerChanged
        {
            set
            {
                // OnChange fires only on a real change, and it fires before the field is assigned.
                // Setting true twice raises a single 101 event.
                if (powerChanged != value)
                {
                    TryCallOnChangeState(value);
                    powerChanged = value;
                }
            }
            get
            {
                return powerChanged;

            }
        }

        public event Action<int> OnChange;

        public int GetState()
        {
            // The codes match the values sent through OnChange, so polling and events agree.
            return PowerChanged ? 101 : 100;
        }

        private void TryCallOnChangeState(bool isPowerUp)
        {
            if (OnChange != null)
            {
                if (isPowerUp)
                {
                    OnChange(101);
                }
                else
                {
                    OnChange(100);
                }
            }
        }

        private void OnEnable()
        {
            if (currentYieldInstruction != null)
            {
                currentYieldInstruction.isPause = false;
            }
            // Re-broadcasts the current state on enable so listeners that subscribed while the
            // component was off still learn it.
            TryCallOnChangeState(PowerChanged);
        }

        private void OnDisable()
        {
            if (currentYieldInstruction != null)
            {
                // Pausing the MyYield holds back the timed phase while the component is disabled
                // instead of letting it run out.
                currentYieldInstruction.isPause = true;
            }
        }

        public void OnMouseUpAsButton()
        {
            // Ignored while boosted or reloading. With time 3 and timeReload 5, the next click is
            // accepted 8 game-time seconds after the last one, not counting paused time.
            if (PowerChanged || currentYieldInstruction != null) return;
            StartCoroutine(ProgrammWorkEffect());
        }

        private void Update()
        {
        }

        /// <summary>
        /// The steps run in a fixed order: boost, wait time, revert, wait timeReload, clear the
        /// yield. Clicks are accepted again only after the last step.
        /// </summary>
        private IEnumerator ProgrammWorkEffect()
        {
            UpPower();
            currentYieldInstruction = new MyYield(time, TypeTime.GameTime);
            yield return currentYieldInstruction;

            RevertPower();
            currentYieldInstruction = new MyYield(timeReload, TypeTime.GameTime);
            yield return currentYieldInstruction;
            currentYieldInstruction = null;
        }

        private void UpPower()
        {
            PowerChanged = true;
            impact.ApplyPowerModImpact(powerMod);
        }

        private void RevertPower()
        {
            PowerChanged = false;
            impact.ApplyPowerModImpact(1);
        }
    }
}
