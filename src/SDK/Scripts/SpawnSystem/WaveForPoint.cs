/*
 * Serializable settings and runtime for one spawn point within a wave: which prefab indexes may
 * appear, how many monsters, and the start delay, spawn span and end delay. Setup must give it its
 * owner MonoBehaviour, point and prefab array before WaveProgramm runs, since it has no coroutine
 * host of its own and spawns from that array at that point. Formation turns the allowed flags into
 * a concrete list of prefab indexes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class WaveForPoint {
    [HideInInspector]
    [SerializeField]
    public Transform point;
    [SerializeField]
    public int[] monstersID;

    [HideInInspector]
    [SerializeField]
    public GameObject[] prefabs;

    [HideInInspector]
    [SerializeField]
    MonoBehaviour baseSpawnSystem;

    [HideInInspector]
    public string name = string.Empty;
    [SerializeField]
    public bool[] availableMonsters = new bool[0];
    public int countMonsters = 5;
    [SerializeField]
    public float deleyStart = 1;
    [SerializeField]
    public float timeWave = 20;
    [SerializeField]
    public float deleyEnd = 1;

    public WaveForPoint() { 
    
    }

    /// <summary>
    /// Copies only the name and numeric settings; point, prefabs, flags and the monster list keep
    /// their defaults.
    /// </summary>
    public WaveForPoint(WaveForPoint source) {
        name = source.name;
        countMonsters = source.countMonsters;
        deleyEnd = source.deleyEnd;
        deleyStart = source.deleyStart;
        timeWave = source.timeWave;
    }

    /// <summary>
    /// Even spacing between spawns, e.g. 20 s over 5 monsters gives 4 s; with countMonsters at 0
    /// the float division yields infinity instead of throwing.
    /// </summary>
    public float timeDelaySpawn {
        get {
            return timeWave / countMonsters;
        }
    }

    /// <summary>
    /// With the defaults 1 + 20 + 1 = 22 s; this matches the real run time when monstersID holds
    /// countMonsters entries.
    /// </summary>
    public float timeWaveFull {
        get {
            return deleyStart + timeWave + deleyEnd;
        }
    }

    public void Setup(MonoBehaviour parentSpawnSystem, Transform newPoint, GameObject[] _prefabs) {
        prefabs = _prefabs;
        baseSpawnSystem = parentSpawnSystem;
        point = newPoint;
    }

    /// <summary>
    /// Candidates are the indexes of true flags, e.g. [true, false, true] gives {0, 2}; with none
    /// the previous monstersID is kept, with one every slot gets it, otherwise each slot is drawn
    /// uniformly.
    /// </summary>
    public void Formation() {
        List<int> availabeMonsChanse = new List<int>();
        for (int i = 0; i < availableMonsters.Length; i++) {
            if (availableMonsters[i])
                availabeMonsChanse.Add(i);
        }
        if (availabeMonsChanse.Count == 0)
            return;
        else if (availabeMonsChanse.Count == 1) {
            monstersID = new int[countMonsters];
            for (int i = 0; i < countMonsters; i++) {
                monstersID[i] = availabeMonsChanse[0];
            }
            return;
        }
        monstersID = new int[countMonsters];
        for (int i = 0; i < countMonsters; i++) {
            int randIndex = Random.Range(0, availabeMonsChanse.Count);
            monstersID[i] = availabeMonsChanse[randIndex];
        }
    }

    /// <summary>
    /// Nested waits are started on the owner MonoBehaviour; every monster is followed by one
    /// spacing wait, so the last spawn still waits before deleyEnd begins.
    /// </summary>
    public IEnumerator WaveProgramm() {
        yield return baseSpawnSystem.StartCoroutine(PauseManager.WaitForSeconds(deleyStart, TypeTime.GameTime));
        for (int i = 0; i < monstersID.Length; i++) {
            CreateNewMonster(monstersID[i]);
            yield return baseSpawnSystem.StartCoroutine(PauseManager.WaitForSeconds(timeDelaySpawn, TypeTime.GameTime));
        }
        yield return baseSpawnSystem.StartCoroutine(PauseManager.WaitForSeconds(deleyEnd, TypeTime.GameTime));
    }

    void CreateNewMonster(int id) {
        GameObject.Instantiate(prefabs[id], point.position, point.rotation);
    }

    /// <summary>
    /// Keeps existing flags by index and pads with false, e.g. 3 flags resized to 5 keeps the first
    /// 3 and adds two false entries.
    /// </summary>
    public void ReCalculateSizeArray(int countPrefabs) {
        if (availableMonsters.Length != countPrefabs) {
            bool[] newArray = new bool[countPrefabs];
            for (int i = 0; i < Mathf.Min(countPrefabs, availableMonsters.Length); i++) {
                newArray[i] = availableMonsters[i];
            }
            availableMonsters = newArray;
        }
    }
}
