/*
 * Has a gnome grab and eat an item. Setting Target to an object starts the attach sequence. That
 * sequence sets the animator speed override and waits timeStartingAction. It then freezes the
 * item's body and parents it to pointTakeItem. Success destroys the item and restores the animator
 * speed. Failure or cancel detaches the item and restores the speed. Setting Target to null also
 * detaches.
 */
using System.Collections;
using UnityEngine;

namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/EatItem")]
    public class EatItem : ToItem
    {
        [SerializeField]
        Animator animationController;
        [SerializeField]
        Transform pointTakeItem;
        [SerializeField]
        float timeStartingAction = 0.1f;

        [SerializeField]
        float speedAnimOverride = 1;

        /// <summary>
        /// Animator speed saved by ChangeAnimatorSpeed and put back by RevertAnimatorSpeed.
        /// </summary>
        float speedAnimPrevious = 1;

        Rigidbody targetRigid;

        protected override GameObject Target
        {
            get
            {
                return base.Target;
            }

            set {

                if (value!=null) {

                    // Cached so AttachItem and TryDetachItem can change the item's constraints.
                    targetRigid = value.GetComponent<Rigidbody>();

                    StartCoroutine(ProgrammAttachItem());
                }
                else
                {
                    // Runs before the base assignment, so TryDetachItem still sees the previous
                    // target.
                    TryDetachItem();
                }


                base.Target = value; }
        }

        protected override void OnTargetCriticalChanges()
        {
            TryRemoveListenerTargetChanges();
            base.OnTargetCriticalChanges();
        }

        protected override void ReturnSuccessAction()
        {
            base.ReturnSuccessAction();
            RevertAnimatorSpeed();
            // The eaten item is destroyed after the success callback has run.
            Destroy(Target);
        }

        protected override void ReturnFailedAction()
        {
            base.ReturnFailedAction();
            TryDetachItem();
            RevertAnimatorSpeed();
        }

        public override void Cancel()
        {
            base.Cancel();
            TryDetachItem();
            RevertAnimatorSpeed();
        }

        IEnumerator ProgrammAttachItem()
        {

            ChangeAnimatorSpeed();
            yield return new MyYield(timeStartingAction, TypeTime.GameTime);

            AttachItem();
        }

        void AttachItem()
        {
            // Freezing stops physics from pulling the item away from the hand point.
            targetRigid.constraints = RigidbodyConstraints.FreezeAll;
            Target.transform.parent = pointTakeItem;
            Target.transform.localPosition = Vector3.zero;
            Target.transform.localRotation = Quaternion.identity;
        }

        void ChangeAnimatorSpeed()
        {
            speedAnimPrevious = animationController.speed;
            animationController.speed = speedAnimOverride;
        }

        void RevertAnimatorSpeed()
        {
            animationController.speed = speedAnimPrevious;
        }

        void TryDetachItem()
        {
            if(Target!=null)
            {
                // An item not held by the player only has its state set back to onLocation. One
                // the player holds is unparented and its body unfrozen.
                if(targetItem.StateItem!=StateItem.inPlayer)
                {
                    targetItem.StateItem = StateItem.onLocation;
                }

                else
                {
                    Target.transform.parent = null;
                    targetRigid.constraints = RigidbodyConstraints.None;
                }
            }
        }
    }
}
