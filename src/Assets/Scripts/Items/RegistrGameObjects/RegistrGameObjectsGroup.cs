/*
 * List of registry records that raises OnRegistredObj after each Add and OnUnRegistredObj after
 * each Remove. Clear empties the list without raising events, and GetAllObjects returns a snapshot
 * array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Torvalio.RegistrGameObjects
{
    public class RegistrGameObjectsGroup
    {
        List<ObjectInfo> listObjects = new List<ObjectInfo>();

        public RegistrGameObjectsGroup()
        {
            listObjects = new List<ObjectInfo>();
        }
        public void Add(ObjectInfo obj)
        {
            listObjects.Add(obj);
            if (OnRegistredObj != null)
                OnRegistredObj(obj);


        }
        public void Remove(ObjectInfo obj)
        {
            listObjects.Remove(obj);

            // The unregister event fires even when the record was not in the list, because the
            // result of List.Remove is ignored.
            if (OnUnRegistredObj != null)
                OnUnRegistredObj(obj);
        }
        public void Clear()
        {
            listObjects.Clear();
        }

        public ObjectInfo[] GetAllObjects()
        {
            return listObjects.ToArray();
        }

        public event Action<ObjectInfo> OnRegistredObj;

        public event Action<ObjectInfo> OnUnRegistredObj;







    }
}
