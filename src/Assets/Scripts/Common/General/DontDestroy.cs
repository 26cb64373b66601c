/*
 * Keeps one instance alive across scene loads, reachable through the static i; any later copy
 * destroys its own object in Awake. In debug builds the first instance also spawns the bot prefab
 * and, when enabled, the debug UI prefab.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    static public DontDestroy i;

    [SerializeField]
    Object prefabDebugUI;
    [SerializeField]
    Object prefabBot;

    [SerializeField]
    bool useDebugUI=true;
    
    void Awake()
    {
        if (i != null)
        {
            Destroy(gameObject);
            return;
        }
        i = this;
        DontDestroyOnLoad(gameObject);
        // debug UI
        if (Debug.isDebugBuild)
        {
          
            if (prefabDebugUI != null && useDebugUI)
            {
                Instantiate(prefabDebugUI);
            }

            if (prefabBot != null)
            {
                Instantiate(prefabBot);
            }
        }
    }
}
