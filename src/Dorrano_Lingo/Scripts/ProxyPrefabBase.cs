/*
 * Base for proxies whose subclass Create fills instance during Awake. The instance stays inactive
 * until this proxy's Start, which activates it, optionally copies the proxy's parent or position,
 * zeroes its local position or rotation, and then destroys the proxy.
 */
using UnityEngine;

public abstract class ProxyPrefabBase : MonoBehaviour
{
    [HideInInspector]
    public GameObject instance;
    [SerializeField]
    bool copyParent;
    [SerializeField]
    bool copyPosition;
    [SerializeField]
    bool resetLocalPosition;
    [SerializeField]
    bool resetLocalRotation;
    protected abstract void Create();

    void Awake()
    {
        Create();
        if (instance != null)
            instance.SetActive(false);
    }
    protected virtual void Start()
    {
        if (instance != null)
            instance.SetActive(true);
        // Reparenting happens before the local resets, so zeroed local values are relative to the
        // new parent.
        if (copyParent && transform.parent != null)
            instance.transform.SetParent(transform.parent);
        if (copyPosition)
            instance.transform.position = transform.position;
        if (resetLocalPosition)
            instance.transform.localPosition = Vector3.zero;
        if (resetLocalRotation)
            instance.transform.localRotation = Quaternion.identity;
        Destroy(gameObject);
    }
}
