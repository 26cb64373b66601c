/*
 * An impact source whose effect turns the current target into another object picked by
 * selectorContent, optionally keeping the target's rotation. A new effect is built each time the
 * property is read.
 */
using UnityEngine;

//конвертировать в другой объект.
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/ConvertToAnother")]
    public class SourceImpactConvertToAnother : SourceImpactsBase
    {
        [SerializeField]
        private SelectorGameContent selectorContent;//перечень возможных обьектов
        [SerializeField]
        private bool copyRotate = true;//копировать поворот

        protected override ImpactBase effekt
        {
            get
            {
                return new EffectConvertToAnother(selectorContent.GetTypeContent(), currentTarget.target, copyRotate);
            }
            set { base.effekt = value; }
        }
    }
}
