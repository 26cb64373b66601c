/*
 * Base for components that register their object with ObjectsOfScene. Start builds the record from
 * the subclass's newRegistredObject and files it under typeGameObject, and OnDestroy removes it.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Torvalio.RegistrGameObjects
{
    public abstract class RegistryGameObject : MonoBehaviour
    {


        ObjectInfo instanceRegistredObject;
        protected abstract ObjectInfo newRegistredObject { get; }
        protected abstract TypeGameContent typeGameObject { get; }

        private void Start()
        {
            instanceRegistredObject = newRegistredObject;

            ObjectsOfScene.Add(instanceRegistredObject, typeGameObject);
        }

        private void OnDestroy()
        {
            // An object destroyed before its Start ran was never registered, so nothing is removed
            // for it and no destroyed record is added.
            if (instanceRegistredObject != null)
                ObjectsOfScene.Remove(instanceRegistredObject, typeGameObject);
        }
    }
}
