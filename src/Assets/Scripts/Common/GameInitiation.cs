/*
 * Creates the persistent prefab when a scene starts, unless a DontDestroy instance already exists.
 */
using UnityEngine;

public class GameInitiation : MonoBehaviour
{
	void Awake () 
    {
        if(DontDestroy.i == null)
        {
            Instantiate(dontDestroyPrefab);
        }
	}

    [SerializeField]
    GameObject dontDestroyPrefab;
}
