/*
 * Registry record for an enemy, holding its configured TypeBehaviourGnomes and the
 * GnomeHumanoidAbstract component found once at construction. State and typeState read that
 * component's state on every access, so queries see the current value.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class EnemyInfo : ObjectInfo
    {
        public TypeBehaviourGnomes type;

        public GnomeHumanoidAbstract componentBehaviour;
        public EnemyInfo(GameObject _obj, TypeBehaviourGnomes _type) : base(_obj)
        {
            type = _type;

            componentBehaviour = obj.GetComponent<GnomeHumanoidAbstract>();

        }

        public override object typeBehaviour
        {
            get
            {
                return type;
            }
        }

        public override object typeState
        {
            get
            {
                return State;
            }
        }

        public GnomeState State
        {
            get
            {
                return componentBehaviour.State;
            }
        }
    }
}
