/*
 * Wave whose spawn list is a serialized array of ElementSpawn entries, spawned in order at this
 * object's position.
 */
using UnityEngine;

[AddComponentMenu("Torvalio/SpawnSystem/Waves/WaveCustom")]
public class WaveCustom : WaveCustomBase {
    [SerializeField]
    ElementSpawn[] elements;

    protected override ElementSpawn[] Elements {
        get {
            return elements;
        }
    }
}
