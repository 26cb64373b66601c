/*
 * A one-shot action that replaces the target with other content. It sends the target the
 * ApplyConvertToAnotherContent message, spawns a prefab of the given runtime type at the target's
 * position, and then destroys the target.
 */
using UnityEngine;
using System;

namespace Impacts
{
    [Serializable]
    public class EffectConvertToAnother : ImpactBase
    {
        bool copyRotate;
        object typeContent;

        public EffectConvertToAnother(object _typeContent, GameObject _target, bool _copyRotate = true) : base(_target)
        {
            typeContent = _typeContent;
            copyRotate = _copyRotate;
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactAction;

        public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyConvertToAnotherContent;

        public override void Enter()
        {
            // DontRequireReceiver lets targets without a matching method take the conversion
            // without a SendMessage error. The message goes out before Destroy so receivers still
            // run on the live object.
            target.SendMessage(nameTargetMetod.ToString(), SendMessageOptions.DontRequireReceiver);

            // With copyRotate false the new content spawns with identity rotation and ignores how
            // the target was turned.
            Quaternion rotate = (copyRotate == true) ? target.transform.rotation : Quaternion.identity;
            BuilderFromResources.MakePrefabByRuntimeType(typeContent, target.transform.position, rotate, 0);

            UnityEngine.Object.Destroy(target);
        }
    }
}
