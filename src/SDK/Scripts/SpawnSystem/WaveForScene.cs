/*
 * One wave of the scene-level spawn system: per-point flags choose which spawn points take part,
 * and each enabled point gets its own WaveForPoint at the same list position. Setup hands the
 * owner, prefabs and points down, StartWaveProgramm launches every point's coroutine side by side,
 * and WaitEndWave lasts as long as the longest point. The ChekChange methods keep the flags, the
 * active point list and the per-point entries in step with the current point and prefab counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

[System.Serializable]
public class WaveForScene {
    [HideInInspector]
    public string name = "wave";

    [SerializeField]
    List<bool> availabelPoints = new List<bool>();
    public List<WaveForPoint> activeSpawns = new List<WaveForPoint>();

    [HideInInspector]
    [SerializeField]
    List<Transform> activPoints = new List<Transform>();

    [HideInInspector]
    [SerializeField]
    Transform[] points = new Transform[0];

    [HideInInspector]
    [SerializeField]
    MonoBehaviour baseMono;

    float _timeWaves;
    /// <summary>
    /// Longest timeWaveFull among the points, e.g. 22 and 30 give 30; with no points it returns the
    /// last value computed, 0 at first.
    /// </summary>
    public float timeWaves {
        get {
            if (activeSpawns.Count > 0)
                _timeWaves = activeSpawns.Select(a => a.timeWaveFull).Max();
            return _timeWaves;
        }
    }

    float timeStartWave;
    /// <summary>
    /// Elapsed game time since StartWaveProgramm divided by timeWaves; not clamped.
    /// </summary>
    public float waveProgress {
        get {
            float currTime = PauseManager.TimeOfGame - timeStartWave;
            return currTime / timeWaves;
        }
    }

    /// <summary>
    /// Starts with one enabled point flag; ChekChangePoints later pads or trims the list to the
    /// real point count.
    /// </summary>
    public WaveForScene(int pointCount) {
        availabelPoints = new List<bool>();
        availabelPoints.Add(true);
    }

    /// <summary>
    /// Loops over activPoints but indexes activeSpawns, relying on ChekChangePoints having made
    /// both lists the same length.
    /// </summary>
    public void Formation() {
        for (int iPoint = 0; iPoint < activPoints.Count; iPoint++) {
            activeSpawns[iPoint].Formation();
        }
    }

    public void Setup(MonoBehaviour newBaseMono, GameObject[] _prefabs, Transform[] newPoints) {
        points = newPoints;
        baseMono = newBaseMono;
        for (int iPoint = 0; iPoint < activPoints.Count; iPoint++) {
            activeSpawns[iPoint].Setup(baseMono, activPoints[iPoint], _prefabs);
        }
    }

    public void StartWaveProgramm() {
        timeStartWave = PauseManager.TimeOfGame;
        for (int iPoint = 0; iPoint < activeSpawns.Count; iPoint++) {
            baseMono.StartCoroutine(activeSpawns[iPoint].WaveProgramm());
        }
    }

    /// <summary>
    /// Ends on elapsed time alone, not on the point coroutines finishing.
    /// </summary>
    public IEnumerator WaitEndWave() {
        yield return baseMono.StartCoroutine(PauseManager.WaitForSeconds(timeWaves, TypeTime.GameTime));
    }

    /// <summary>
    /// New flags default to false. Reads the points array from the last Setup, so Setup must come
    /// first. Per-point entries are rebuilt only when their count differs, so changing which points
    /// are on at an unchanged count keeps the old settings under the new names.
    /// </summary>
    public void ChekChangePoints(int pointsCount) {
        while (availabelPoints.Count != pointsCount) {
            if (availabelPoints.Count > pointsCount) {
                availabelPoints.RemoveAt(availabelPoints.Count - 1);
            } else {
                availabelPoints.Add(false);
            }
        }
        activPoints = new List<Transform>();
        for (int iPoint = 0; iPoint < availabelPoints.Count; iPoint++) {
            if (availabelPoints[iPoint]) {
                activPoints.Add(points[iPoint]);
            }
        }
        if (activeSpawns.Count != activPoints.Count) {
            activeSpawns.Clear();
            for (int i = 0; i < availabelPoints.Count; i++) {
                if (availabelPoints[i])
                    activeSpawns.Add(new WaveForPoint());
            }
        }
        for (int i = 0; i < activPoints.Count; i++) {
            activeSpawns[i].name = activPoints[i].name;
        }
    }

    public void ChekChangePrefabs(int countPrefabs) {
        for (int iPoint = 0; iPoint < activeSpawns.Count; iPoint++) {
            activeSpawns[iPoint].ReCalculateSizeArray(countPrefabs);
        }
    }
}
