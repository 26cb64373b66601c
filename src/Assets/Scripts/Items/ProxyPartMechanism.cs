/*
 * Replaces itself at start with a Detail item prefab spawned at its position, then destroys its
 * own object.
 */
using UnityEngine;

public class ProxyPartMechanism : MonoBehaviour
{

    void Start()
    {
        BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Detail, transform.position, Quaternion.identity);

        Destroy(this.gameObject);
    }


}
