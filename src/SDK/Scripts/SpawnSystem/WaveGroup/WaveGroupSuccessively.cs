/*
 * Group that runs its child wave prefabs one after another, each new instance starting only after
 * the previous one's coroutine ends, for a total of the children's summed times plus the start
 * delay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Torvalio/SpawnSystem/Group/Successively")]
public class WaveGroupSuccessively : WaveGroup {

    protected override float timeWaves {
        get {
            return wavesPrefab.Sum(a => a.timeWaveFull);
        }
    }

    WaveBase currentWave;

    /// <summary>
    /// Awake leaves the component enabled only with playOnStart, so enabling it starts the group;
    /// isWasStarted stops later enables from starting it again.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        if (isWasStarted)
            return;
        SetupStartWaveParametr();
        StartCoroutine(WaveProgramm());
    }

    public override IEnumerator WaveProgramm() {
        yield return StartCoroutine(base.WaveProgramm());
        // Only one child instance exists at a time; the last one is left in the scene.
        for (int i = 0; i < wavesPrefab.Length; i++) {
            if(currentWave != null)
                Destroy(currentWave.gameObject);
            currentWave = Instantiate(wavesPrefab[i]).GetComponent<WaveBase>();
            yield return StartCoroutine(currentWave.WaveProgramm());
        }
    }
}
