/*
 * An impact source that changes the current target's speed for the inherited modificationTime,
 * optionally easing back afterwards and tinting the target.
 */
using UnityEngine;

// изменение скорости объекта
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/ChangeSpeed")]
    public class SourceImpactsChageSpeed : SourceImpactSomeTime
    {
        [SerializeField, Tooltip("Если значение = 1, то скорость не изменяется, Если значение = 0, скорость = 0, Если значение = 2 скорость возрастает вдвое")]
        private float coeffModSpeed = 0.5f;

        public float CoeffModSpeed
        {
            // Blends from no change toward coeffModSpeed by target power times the inherited
            // coefficient. With coeffModSpeed 0.5 and a product of 0.5, the result is 0.75; Lerp
            // clamps the product to 0..1.
            get { return Mathf.Lerp(1, coeffModSpeed, currentTarget.powerCoeff * coeffModifiationParametrs); }
        }

        [SerializeField, Tooltip("Если выбрано, то скорость будет плавно восстанавливатся в нормальое состояние, иначе моментально после окончания действия эффекта")]
        bool smoothingChangeSpeed;

        [SerializeField, Tooltip("Если выбрано, то цель на которую будет наложен эффект будет окрашена синим цветом")]
        bool changeColorTarget = true;// меняет цвет у объекта

        protected override ImpactBase effekt
        {
            get
            {
                return new EffectChangeSpeed(smoothingChangeSpeed, CoeffModSpeed, modificationTime, currentTarget.target, changeColorTarget);
            }
            set { base.effekt = value; }
        }
    }
}
