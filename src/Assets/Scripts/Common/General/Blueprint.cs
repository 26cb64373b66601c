/*
 * Spawns a list of configured parts, each from a prefab held by reference or loaded from Resources
 * by path. Each part is placed relative to its parent, or to this component's transform when it
 * has no parent. InstanceAll walks the parts in order and sets each part's root to this transform.
 * It then spawns the part and raises onInstance with the created object and its index. Because the
 * class runs in edit mode, Awake only spawns during play.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Базовый класс для чертежей, способных создавать копии обьектов в их трансформах
/// </summary>
[ExecuteInEditMode]
public class Blueprint : MonoBehaviour
{
    [System.Serializable]
    public class PartsConstruction
    {
        public enum TypeLoadPrefab
        {
            reference, resources
        }
        [HideInInspector]
        public Transform root;
        [SerializeField]
        GameObject prefab;
        [Tooltip("Родительский обьекто, можно не указывать, тогда созданный объект будет без родителя, просто в сцене")]
        [SerializeField]
        Transform parent;
        [SerializeField]
        Vector3 replace; // отступ
        [SerializeField]
        Quaternion rotation; // отступ
        public GameObject createdObj; // связанный созданный объект
        // указывать путь до префаба т. е. папка в которой лежит любая папка с префабом
        [SerializeField]
        string pathToPrefab = string.Empty;
        [SerializeField]
        Vector3 scale = Vector3.one;

        /// <summary>
        /// An assigned prefab takes priority; with none, the part falls back to loading
        /// pathToPrefab from Resources.
        /// </summary>
        TypeLoadPrefab typeLoadPrefab {
            get
            {
                 return (prefab != null)?TypeLoadPrefab.reference : TypeLoadPrefab.resources;   
            }
        }

        public virtual GameObject Prefab
        {
            get
            {
                // In resources mode this calls Resources.Load on every read, including each
                // isMissingPrefab check.
                return typeLoadPrefab == TypeLoadPrefab.reference ? prefab : Resources.Load<GameObject>(pathToPrefab);
            }
            set
            {

            }
        }

        /// <summary>
        /// Stores the asynchronously loaded asset in prefab, which switches the part to reference
        /// mode so later reads skip Resources; if nothing loads, prefab stays null and the mode is
        /// unchanged.
        /// </summary>
        public IEnumerator LoadPrefab()
        {
            if (typeLoadPrefab == TypeLoadPrefab.resources)
            {
                ResourceRequest rr = Resources.LoadAsync(pathToPrefab);
                yield return rr;
                prefab = rr.asset as GameObject;
            }
            else
            {
                yield return null;
            }
        }

        public Vector3 Replace
        {
            get { return replace; }
            set
            {
                // Takes a world position and stores it as an offset from parent, or from root when
                // there is no parent, so root must be set first. Example: parent at (2,0,0) and
                // value (3,1,0) store (1,1,0).
                replace = parent == null ? value - root.position : value-parent.position; 
            }
        }

        /// <summary>
        /// Only the anchor's position is added; the offset is not rotated with it.
        /// </summary>
        Vector3 positionSpawn
        {
            get
            {
                if (parent == null)
                {
                    return root.position + Replace;
                }
                else
                {
                    return parent.position + Replace;
                }
            }
        }

        public bool isMissingPrefab
        {
            get
            {
                return Prefab == null;
            }
        }

        public GameObject TryInstance()
        {
            if (isMissingPrefab)
            {
                // Without a prefab, an empty placeholder is made at the spawn point with default
                // rotation.
                createdObj = new GameObject("Empty obj");
                createdObj.transform.position = positionSpawn;
            }
            else
            {
                // The part's own rotation is applied in root's frame, even when a separate parent
                // is set.
                Quaternion rotFromRoot = root.rotation;
                Vector3 rotFormObjLocal = rotation.eulerAngles;
                Quaternion rotationToSet = rotFromRoot * Quaternion.Euler(rotFormObjLocal);
                createdObj = MonoBehaviour.Instantiate(Prefab, positionSpawn, rotationToSet);
            }
            // Scale is set before parenting, and SetParent keeps the world transform, so the scale
            // acts in world space; a null parent leaves the object at the scene root.
            createdObj.transform.localScale = scale;
            createdObj.transform.SetParent(parent);
            return createdObj;
        }
    }

    [SerializeField]
    List<PartsConstruction> parts = new List<PartsConstruction>();
    public virtual List<PartsConstruction> Parts
    {
        get
        {
            return parts;
        }
        set
        {
            parts = value;
        }
    }

    public bool isMissingPrefab
    {
        get
        {
            return Parts.Any(a => a.isMissingPrefab);
        }
    }

    public event Action<GameObject,int> onInstance;

    protected virtual void Awake()
    {
        InstanceAll();
    }

    protected void InstanceAll()
    {
        // ExecuteInEditMode also runs Awake in the editor, so this check keeps parts out of the
        // edited scene.
        if (Application.isPlaying)
        {
            for (int i = 0; i < Parts.Count; i++)
            {
                Instance(i);
            }
        }
    }

    // создать в определённой позиции
    protected void Instance(int i)
    {
        // root must be set before TryInstance because both spawn position and rotation read it.
        Parts[i].root = transform;
        Parts[i].TryInstance();
        if (onInstance != null)
        {
            onInstance(Parts[i].createdObj,i);
        }
    }
}
