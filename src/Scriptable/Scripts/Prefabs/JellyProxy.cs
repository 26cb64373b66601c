/*
 * Placeholder that, on Start, spawns a flying jelly of the next color at its own position and
 * rotation, then destroys itself.
 */
using UnityEngine;

public class JellyProxy : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
        JellyBuilder.MakeByType(JellyColorSpawnList 
                                .GetNextColorForJelly(),
                                this.transform.position,
                                this.transform.rotation, JellyState.Fly);
        Destroy(this.gameObject);
    }
}
