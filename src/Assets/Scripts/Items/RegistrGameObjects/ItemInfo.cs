/*
 * Registry record for an item, holding its configured TypeBehaviourItem and the Item component
 * found once at construction. State and typeState read that component's StateItem on every access,
 * so queries see the current value.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class ItemInfo : ObjectInfo
    {
        public TypeBehaviourItem type;

        public Item componentBehaviour;
        public ItemInfo(GameObject _obj, TypeBehaviourItem _type) : base(_obj)
        {
            type = _type;

            componentBehaviour = obj.GetComponent<Item>();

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

        public StateItem State
        {
            get
            {
                return componentBehaviour.StateItem;
            }
        }
    }
}
