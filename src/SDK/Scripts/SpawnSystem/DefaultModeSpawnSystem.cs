/*
 * Prepares the scene's waves and runs them one after another on game time. Start wires each wave
 * to the shared prefabs and spawn points, optionally rolls each wave's monsters, sums the wave
 * durations and, with playOnStart, launches the sequence. The public methods resize, rewire and
 * reroll the waves after prefabs or points change.
 */
using UnityEngine;
using System.Collections;

public class DefaultModeSpawnSystem : BaseSpawnSystem {

    private float timeStartSpawn;
    private bool isSpawning;

    [SerializeField]
    private bool playOnStart = true;
    [SerializeField]
    private bool useRandomFormation = true;

    /// <summary>
    /// Fraction of timeAllWaves elapsed since StartWaveProgramm, not clamped; e.g. 15 s into 60 s
    /// of waves gives 0.25. Returns 0 before the program starts.
    /// </summary>
    public override float coeffProgress {
        get {
            if (isSpawning) {
                float currTime = PauseManager.TimeOfGame - timeStartSpawn;
                return currTime / timeAllWaves;
            }
            return 0;
        }
    }

    /// <summary>
    /// Editor reset: collects spawn points from child objects and, if any exist, wires the waves
    /// before resizing, because the resize step builds per-point lists from the points handed over
    /// in Setup.
    /// </summary>
    void Reset() {
        GetPointsFromChildren();
        if (points.Length > 0) {
            Setup();
            ReCalculateSizeArray();
        }
    }

    void Start() {
        FormationWaves();
        CalculateFullTimeWaves();
        if (playOnStart) {
            StartWaveProgramm();
        }
    }

    public override void StartWaveProgramm()
    {
        isSpawning = true;
        timeStartSpawn = PauseManager.TimeOfGame;
        StartCoroutine(WaveProgramm());
        base.StartWaveProgramm();
    }

    /// <summary>
    /// Each wave's wait lasts that wave's fixed duration, after which CallOnWavePassed receives its
    /// zero-based index; isCompleteSpawns is set only after the last wave.
    /// </summary>
    protected IEnumerator WaveProgramm() {
        yield return new MyYield(timeStartDelay, TypeTime.GameTime);
        for (int indexWave = 0; indexWave < waves.Length; indexWave++) {
            waves[indexWave].StartWaveProgramm();
            yield return StartCoroutine(waves[indexWave].WaitEndWave());
            CallOnWavePassed(indexWave);
        }
        isCompleteSpawns = true;
    }

    /// <summary>
    /// Sum of each wave's full time; timeStartDelay is not included.
    /// </summary>
    void CalculateFullTimeWaves() {
        timeAllWaves = 0;
        foreach (var wave in waves) {
            timeAllWaves += wave.timeWaves;
        }
    }

    void FormationWaves() {
        for (int iWave = 0; iWave < waves.Length; iWave++) {
            waves[iWave].Setup(this, prefabs, points);
            if (useRandomFormation) {
                waves[iWave].Formation();
            }
        }
    }

    /// <summary>
    /// Resizing may replace per-point entries with fresh objects, so Setup has to follow it to wire
    /// them, and Formation then rolls their monster lists.
    /// </summary>
    public void RefreshAll() {
        ReCalculateSizeArray();
        Setup();
        Formation();
    }

    public void ReCalculateSizeArray() {
        CalculateFullTimeWaves();
        for (int i = 0; i < waves.Length; i++) {
            waves[i].name = "wave " + i;
            waves[i].ChekChangePoints(points.Length);
            waves[i].ChekChangePrefabs(prefabs.Length);
        }
    }

    public void Setup() {
        for (int i = 0; i < waves.Length; i++) {
            waves[i].Setup(this, prefabs, points);
        }
    }

    public void Formation() {
        for (int i = 0; i < waves.Length; i++) {
            waves[i].Formation();
        }
    }
}
