/*
 * Registry record for a boss, holding its configured TypeBehaviourBoss and the
 * GnomeHumanoidAbstract component found once at construction. State and typeState read that
 * component's state on every access, so queries see the current value.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class BossInfo : ObjectInfo
    {
        public TypeBehaviourBoss type;

        public GnomeHumanoidAbstract componentBehaviour;
        public BossInfo(GameObject _obj, TypeBehaviourBoss _type) : base(_obj)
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
