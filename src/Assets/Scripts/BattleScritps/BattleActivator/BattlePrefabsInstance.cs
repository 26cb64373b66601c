/*
 * Instantiates every inspector-assigned prefab once, in array order, on Start.
 */
using UnityEngine;

public class BattlePrefabsInstance : MonoBehaviour
{
    [SerializeField] private GameObject[] prefabs;

    private void Start()
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            Instantiate(prefabs[i]);
        }
    }
}
