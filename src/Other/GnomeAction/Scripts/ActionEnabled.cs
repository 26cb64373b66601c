/*
 * Keeps another component enabled for the duration of the action. It is switched off on execution,
 * cancel or failure.
 */
using UnityEngine;
namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/Enabled")]
    public class ActionEnabled : ActionBase
    {
        [SerializeField]
        MonoBehaviour enabledComponent;

        public override void StartAction(System.Action<bool> _callBack)
        {
            base.StartAction(_callBack);
            enabledComponent.enabled = true;
        }

        protected override void Execute()
        {
            enabledComponent.enabled = false;
            base.Execute();
        }

        public override void Cancel()
        {
            base.Cancel();
            enabledComponent.enabled = false;
        }


        protected override void ReturnFailedAction()
        {
            base.ReturnFailedAction();
            enabledComponent.enabled = false;
        }
    }
}
