/*
 * Runs a SomeActionBase either at the start of the action or on its success, depending on
 * useActionOnStart.
 */
using UnityEngine;

namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/ExcuteSomeAction")]
    public class ExcuteSomeAction : ActionBase
    {
        [SerializeField]
        SomeAction.SomeActionBase someAction;

        [SerializeField]
        bool useActionOnStart=true;


        protected override void ReturnSuccessAction()
        {
            // In the deferred mode the action runs before the success callback is invoked.
            if (!useActionOnStart)
            {
              someAction.Excute();
            }
            base.ReturnSuccessAction();
        }

        public override void StartAction(System.Action<bool> _callBack)
        {
            // Runs before the base timer starts.
            if (useActionOnStart)
            {
                someAction.Excute();
            }
            base.StartAction(_callBack);
        }
    }
}
