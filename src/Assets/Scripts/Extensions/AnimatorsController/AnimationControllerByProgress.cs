/*
 * Each frame, copies the Progress value of the IProgress source into the "progress" float
 * parameter of every controlled animator.
 */
using UnityEngine;

namespace Torvalio.AnimatorsController
{
    [AddComponentMenu("Torvalio/AnimationController/SetProgress")]
    public class AnimationControllerByProgress : AnimatorsController
    {
        private IProgress iprogress;

        protected override void Awake()
        {
			base.Awake ();

            if (sourceBehaviour is IProgress)
            {
                iprogress = sourceBehaviour as IProgress;
            }
            else 
            {
                Debug.LogError("не найден интерфейс IProgress - " + name);
            }
        }

        private void Update()
        {
            // Relies on Awake having found an IProgress; iprogress stays null otherwise.
            SetProgressAnimators(iprogress.Progress);
        }

        private void SetProgressAnimators(float progressCoeff)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetFloat("progress", progressCoeff);
            }
        }

    }
}
