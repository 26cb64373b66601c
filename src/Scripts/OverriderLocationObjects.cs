/*
 * On start, replaces the first two FactoryItems objects in the scene with the two flask prefabs.
 * Each flask spawns at the matching object's position, and the original object is deactivated. At
 * least two such objects must exist.
 */
using UnityEngine;

public class OverriderLocationObjects : MonoBehaviour
{
    [SerializeField]
    private GameObject firstFlask;
    [SerializeField]
    private GameObject secondFlask;

    private void Start()
    {
        var secondBossBattleObjects = FindObjectsOfType<FactoryItems>();

        var prefFlask = Instantiate(firstFlask, secondBossBattleObjects[0].transform.position, Quaternion.identity);
        secondBossBattleObjects[0].gameObject.SetActive(false);

        var prefFlask2 = Instantiate(secondFlask, secondBossBattleObjects[1].transform.position, Quaternion.identity);
        secondBossBattleObjects[1].gameObject.SetActive(false);
    }
}
