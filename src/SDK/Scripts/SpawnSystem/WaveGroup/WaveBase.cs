/*
 * Base component for a wave that tracks its own progress on game time and fires a one-off callback
 * when progress reaches 1. Starting goes through TryStartWaveProgramm, which refuses a second
 * launch; the base part of WaveProgramm records the start time and clears playOnStart, and
 * subclasses extend it by first yielding to it. Subclasses set the duration through the three
 * virtual time pieces.
 */
using UnityEngine;
using System.Collections;

public abstract class WaveBase : MonoBehaviour, IProgress {

    event System.Action OnCompleteWork;
    protected bool isWasStarted;

    [SerializeField]
    public bool playOnStart = true;

    float progress;
    /// <summary>
    /// Fires OnCompleteWork only when the value crosses from below 1 to 1 or more, so it fires once
    /// per such crossing.
    /// </summary>
    public float Progress {
        get {
            return progress;
        }
        set {
            if (value != progress) {
                if (progress < 1 && value >= 1) {
                    if (OnCompleteWork != null) {
                        OnCompleteWork();
                    }
                }
                progress = value;
            }
        }
    }

    /// <summary>
    /// Assigning replaces every handler on the event rather than adding one.
    /// </summary>
    public System.Action OnProgressMax {
        get {
            return OnCompleteWork;
        }
        set {
            OnCompleteWork = value;
        }
    }

    public virtual float timeWaveFull {
        get {
            return DeleyStart + TimeProgrammSpawn + DeleyEnd;
        }
        set {
            
        }
    }

    protected virtual float TimeProgrammSpawn {
        get {
            return 0;
        }
        set {
        }
    }

    public virtual float DeleyStart {
        get {
            return 0;
        }
        set {
        }
    }

    public virtual float DeleyEnd {
        get {
            return 0;
        }
        set {
        }
    }

    /// <summary>
    /// Update, which drives Progress, runs only if the component is enabled here or later.
    /// </summary>
    protected virtual void Awake() {
        enabled = playOnStart;
    }

    protected virtual void OnEnable() {
    }

    protected virtual void OnDisable() {
    }

    protected virtual void Start() {
        if(playOnStart)
            TryStartWaveProgramm();
    }

    float timeStartSpawn = -1;

    protected virtual void Update() {
        float currTime = PauseManager.TimeOfGame - timeStartSpawn;
        // -1 marks not yet started; e.g. 11 s into a 22 s wave gives 0.5.
        Progress = timeStartSpawn != -1 ? currTime / timeWaveFull : 0;
    }

    public virtual IEnumerator WaveProgramm() {
        isWasStarted = true;
        SetupStartWaveParametr();
        yield return null;
    }

    [ContextMenu("TryStartWaveProgramm")]
    public virtual void TryStartWaveProgramm() {
        if (!isWasStarted)
            LaunchWaveProgramm();
        Debug.Log("TryStartWaveProgramm");
    }

    void LaunchWaveProgramm() {
        isWasStarted = true;
        StartCoroutine(WaveProgramm());
    }

    /// <summary>
    /// Clearing playOnStart keeps a later Start from launching the wave again.
    /// </summary>
    protected void SetupStartWaveParametr() {
        isWasStarted = true;
        timeStartSpawn = PauseManager.TimeOfGame;

        playOnStart = false;
    }

    protected virtual void OnProgrammStarted() {
    }
}
