/*
 * Common base of registry records: the tracked GameObject plus its behaviour type and current
 * state, both boxed as object so one filter can compare any enum.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public abstract class ObjectInfo
    {
        public GameObject obj;

        public abstract object typeBehaviour { get; }

        public abstract object typeState { get; }

        protected ObjectInfo(GameObject _obj)
        {
            obj = _obj;
        }
    }
}
