/*
 * Serializable spawn entries: an enemy type with the delay after it, and a variant that also names
 * an outdoor spawn point.
 */
using UnityEngine;

[System.Serializable]
public class ElementSpawn {
    public TypeBehaviourGnomes enemy;
    public float deleyLate = 1;
}

[System.Serializable]
public class ElementSpawnPoint : ElementSpawn {
    public TypePointSpawnOutdoors point;
}
