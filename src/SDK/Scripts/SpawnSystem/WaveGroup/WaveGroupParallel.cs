/*
 * Group that instantiates every child wave prefab at once after the start delay and runs them
 * together, lasting as long as the longest child.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Torvalio/SpawnSystem/Group/Parallel")]
public class WaveGroupParallel : WaveGroup {

    /// <summary>
    /// E.g. children of 22 s and 30 s give 30 s, so timeWaveFull is 32 with the default 2 s delay.
    /// </summary>
    protected override float timeWaves {
        get {
            return wavesPrefab.Length > 0 ? wavesPrefab.Max(a => a.timeWaveFull) : 0;
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    WaveBase[] currentWaves = new WaveBase[0];

    public override IEnumerator WaveProgramm() {
        yield return StartCoroutine(base.WaveProgramm());
        // Child coroutines run on this group, so they stop when this object is destroyed or
        // deactivated.
        currentWaves = wavesPrefab.Select(a => Instantiate(a).GetComponent<WaveBase>()).ToArray();
        for (int i = 0; i < currentWaves.Length; i++) {
            StartCoroutine(currentWaves[i].WaveProgramm());
        }
        yield return new MyYield(timeWaves, TypeTime.GameTime);
    }

    /// <summary>
    /// Removes child instances that still exist.
    /// </summary>
    void OnDestroy() {
        for (int i = 0; i < currentWaves.Length; i++) {
            if(currentWaves[i] != null)
                Destroy(currentWaves[i].gameObject);
        }
    }
}
