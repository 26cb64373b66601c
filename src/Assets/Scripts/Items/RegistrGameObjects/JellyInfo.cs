/*
 * Registry record for a jelly, holding its configured TypeBehaviourJelly and the JellyBase
 * component found once at construction. State and typeState read that component's state on every
 * access, so queries see the current value.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class JellyInfo : ObjectInfo
    {
        public TypeBehaviourJelly type;

        public JellyBase componentBehaviour;
        public JellyInfo(GameObject _obj, TypeBehaviourJelly _type) : base(_obj)
        {
            type = _type;

            componentBehaviour = obj.GetComponent<JellyBase>();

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

        public JellyState State
        {
            get
            {
                return componentBehaviour.State;
            }
        }
    }
}
