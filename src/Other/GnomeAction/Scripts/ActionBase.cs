/*
 * Base for timed gnome actions driven by a completion callback. A component must start disabled,
 * and its enabled flag marks a running action. StartAction stores the callback, enables the
 * component and waits timeAction in game time before calling Execute. Execute reports success
 * through ReturnControl by default. ReturnControl disables the component and stops its coroutines
 * before invoking the callback with the result. Cancel ends the action without calling back.
 */
using System.Collections;
using UnityEngine;

namespace GameAction
{
    public abstract class ActionBase : MonoBehaviour
    {
        protected System.Action<bool> callBack;

        public float timeAction = 1;


        protected virtual void Awake()
        {
            if (enabled)
            {
                // Force the component off at load so it only runs after StartAction.
                Debug.LogError("компонент изначально должен быть выключен type( " + GetType() + ") name -  " + transform.root.name);
                enabled = false;
            }
        }

        protected virtual void Start()
        {
        }

        public virtual void StartAction(System.Action<bool> _callBack)
        {
            callBack = _callBack;
            enabled = true;
            StartCoroutine(ExcuteAfterWiat(timeAction, Execute));
        }

        /// <summary>
        /// The target is ignored here; subclasses that need it override this overload.
        /// </summary>
        public virtual void StartAction(GameObject _target, System.Action<bool> _callBack)
        {
            StartAction(_callBack);
        }

        IEnumerator ExcuteAfterWiat(float time, System.Action metod)
        {
            yield return new MyYield(time, TypeTime.GameTime);
            metod();
        }

        protected virtual void Execute()
        {
            ReturnControl(true);
        }

        protected virtual void ReturnControl(bool success)
        {
            // Unity's overloaded comparison makes this false for a destroyed component, so a late
            // coroutine does nothing.
            if (this != null)
            {
                // Disabling and stopping coroutines come before the callback so the receiver can
                // start a new action from inside it.
                enabled = false;
                StopAllCoroutines();
                if (success)
                {
                    ReturnSuccessAction();
                }
                else
                {
                    ReturnFailedAction();
                }
            }
        }

        protected virtual void ReturnSuccessAction()
        {
            if (callBack != null)
            {
                callBack(true);
            }
        }

        protected virtual void ReturnFailedAction()
        {
            if (callBack != null)
            {
                callBack(false);
            }
        }

        public virtual void Cancel()
        {
            // Dropping the callback first means nothing is reported for a cancelled action.
            callBack = null;
            StopAllCoroutines();
            enabled = false;
        }
    }
}
