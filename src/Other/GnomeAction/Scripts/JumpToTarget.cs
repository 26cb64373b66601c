/*
 * Makes a gnome jump at its target. After the base start it waits timeStartingJump in game time.
 * It then switches the gnome to the Fly state and computes a parabolic launch force toward the
 * target at the set angle. Both go to EnemyFlyState. When the flight reports completion,
 * actionAfterCompleteJump runs and success is returned.
 */
using System.Collections;
using UnityEngine;

namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/JumpToTarget")]
    public class JumpToTarget : ToTarget
    {
        [SerializeField]
        GnomeHumanoidAbstract gnome;
        [SerializeField]
        SomeAction.SomeActionBase actionAfterCompleteJump;
        [SerializeField]
        EnemyFlyState flyState;

        [SerializeField]
        float timeStartingJump = 1f;
        /// <summary>
        /// Launch angle handed to the parabolic force calculation.
        /// </summary>
        [SerializeField]
        float angle = 45;

        public override void StartAction(GameObject _target, System.Action<bool> _callBack)
        {
            base.StartAction(_target, _callBack);
            StartCoroutine(StartingJumpProgramm());
        }

        public override void Cancel()
        {
            base.Cancel();
            // Turns flight off so a cancelled jump does not keep moving the gnome.
            flyState.enabled = false;
        }


        IEnumerator StartingJumpProgramm()
        {
            yield return StartCoroutine(PauseManager.WaitForSeconds(timeStartingJump, TypeTime.GameTime));
            OnCompleteStartingJump();
        }

        void OnCompleteStartingJump()
        {
            gnome.State = GnomeState.Fly;
            // Force is computed from the gnome's position at launch time, not when the action
            // started.
            var force = Torvalio.TorvalioPhysics.GetForceForParabolicToTarget(transform.position, Target.transform.position, angle);
            flyState.Init(force, OnCompleteJump);

            // Enabled only after Init so the flight starts with the computed force and callback.
            flyState.enabled = true;
        }

        void OnCompleteJump()
        {
            actionAfterCompleteJump.Excute();

            ReturnControl(true);
        }
    }
}
