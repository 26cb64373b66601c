/*
 * Drives a list of curve-based spawn waves from one shared clock, reports progress, and raises
 * OnCompleteWork once when progress reaches 1 before disabling itself. Each Update adds the
 * pause-aware delta for the chosen time type, copies the time into every wave, spawns from each
 * wave whose condition holds and passes the result to OnSpawn. While paused, it only accumulates
 * pause time. Start gives each wave a setup hook that picks a random point and a random prefab
 * just before each spawn, for waves that have those flags set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnerOfCurves : MonoBehaviour, IProgress, IRecipientChangePause  {
    [SerializeField]
    TypeTime typeTime;

    [HideInInspector]
    [SerializeField]
    public List<SpawnElement> waves;

    public List<GameObject> prefabs = new List<GameObject>();
    [HideInInspector]
	public List<GameObject> points = new List<GameObject>();
    
    float currentTime = 0;
    
    bool isCompletedWork = false;

    [HideInInspector]
    [SerializeField]
    public bool isPlayOnStart = true;

    [HideInInspector]
    public int indexSelectionToolbar;

    float progress;

    void Reset () {
        waves = new List<SpawnElement> ();
    }

    void Awake () {
        // Unless isPlayOnStart is set, Update and Start both wait until something enables the
        // component.
        enabled = isPlayOnStart;
    }

    void Start () {
        for (int n = 0; n < waves.Count; n++) {
            // The hook runs inside SpawnElement.Spawn, so its random picks apply to that spawn. If
            // the points or prefabs list is empty, Random.Range returns 0, the index throws, and
            // Spawn's catch logs the error.
            waves[n].OnSetupSpawn = (element) => {
                if (element.randomPoint) {
                    element.Point = points[UnityEngine.Random.Range(0, points.Count)].transform;
                }
                if (element.randomPrefab) {
                    element.prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Count)];
                }
            };
        }
    }

    /// <summary>
    /// Суммарное время программы
    /// </summary>
    public float TimeProgrammSpawn
    {
        get
        {
            if(waves.Count > 0)
                return waves.Max(a => a.fullTimeProgramm);
            return 0;
        }
    }

    public float CurrentTime
    {
        get
        {
            // Clamped to the longest wave's length, so the value stops at the end even if
            // currentTime keeps growing.
            return Mathf.Clamp(currentTime, 0, TimeProgrammSpawn);
        }
    }

    float deltaTime
    {
        get
        {
			return PauseManager.DeltaTime (typeTime);
        }
    }

    public event Action OnCompleteWork;
    public event Action<GameObject> OnSpawn;

    bool isPaused;
    float timeInPause;

    void Update() {
        if (isPaused) {
            timeInPause += PauseManager.deltaTime;
            return;
        }

        currentTime += deltaTime;

        // Every wave gets the new time before any spawn is checked.
        for (int n = 0; n < waves.Count; n++) {
            waves[n].currentTime = currentTime;
        }

        for (int n = 0; n < waves.Count; n++) {
            if (waves [n].conditionSpawn) {
                GameObject newSpawn = waves [n].Spawn ();
                // OnSpawn is raised even when Spawn returned null after a failure.
                if (OnSpawn != null) {
                    OnSpawn(newSpawn);
                }
            }
        }

        // With a 10-second longest wave, time 5 gives 0.5. With no waves the divisor is 0, so the
        // first frame in which time passes gives infinity and completes at once.
        Progress = currentTime / TimeProgrammSpawn;
    }
    
    void OnDrawGizmos()
    {
        for(int n = 0; n < points.Count(); n ++)
        {
            if(points[n] != null)
            Gizmos.DrawIcon(points[n].transform.position, "spawn point icon.png", true);
        }
    }

    /// <summary>
    /// Makes the same random point and prefab picks as the Start hook, applied to every flagged
    /// wave at once.
    /// </summary>
    void ApplyRandomPrefabsEndPoits() {
        for (int n = 0; n < waves.Count; n++) {
            if (waves[n].randomPoint) {
                waves[n].Point = points[UnityEngine.Random.Range(0, points.Count)].transform;
            }
            if (waves[n].randomPrefab) {
                waves[n].prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Count)];
            }
        }
    }

    /// <summary>
    /// время для вызова следующего спавна
    /// </summary>
    public float timeForNextSpawn {
        get {
            // Soonest wait among all waves, or 0 when there are no waves.
            return waves.Count > 0 ? waves.Min(a => a.timeByNextSpawn) : 0;
        }
    }
    
    public float deleyForNextSpawn {
        get {
			// A wave before its first key or at a zero rate reports infinity, so it never lowers
			// the minimum.
			return waves.Count > 0 ? waves.Min(a => a.deley) : 0;
        }
    }

    public int fullCountSpawns {
        get {
            return waves.Count > 0 ? waves.Sum(a => a.fullCountSpawns) : 0;
        }
    }

    public int currentCountSpawns {
        get {
            return waves.Sum(a => a.currentCountSpawns);
        }
    }

    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
			// Completion fires once: isCompletedWork blocks repeats, and disabling stops further
			// Updates.
			if (value >= 1 && !isCompletedWork) {
				if (OnCompleteWork != null) {
					OnCompleteWork ();
				}
				isCompletedWork = true;
				enabled = false;
			}

            progress = value;
        }
    }

    /// <summary>
    /// Reads and replaces the same delegate as OnCompleteWork, so assigning it drops any existing
    /// subscribers.
    /// </summary>
    public Action OnProgressMax
    {
        get
        {
            return OnCompleteWork;
        }
        set
        {
            OnCompleteWork = value;
        }
    }

	/// <summary>
	/// Pause state is set only through this interface; time spent in pause uses
	/// PauseManager.deltaTime, not the typed delta.
	/// </summary>
	void IRecipientChangePause.OnPauseTime ()
	{
        isPaused = true;
	}
	
	void IRecipientChangePause.OnPlayTime ()
	{
        isPaused = false;		
	}
}
