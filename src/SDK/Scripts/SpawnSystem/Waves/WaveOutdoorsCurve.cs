/*
 * Wave that spawns continuously from Update while enabled, each entry's spawn rate given by an
 * AnimationCurve over game time since the wave began. WaveProgramm enables the component for
 * timeWaveFull seconds and then disables it, and OnEnable starts that coroutine, so enabling the
 * component starts a timed run. A count of 0 skips the base element loop; each entry instead keeps
 * its own last spawn time and picks its outdoor point per spawn.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[AddComponentMenu("Torvalio/SpawnSystem/Waves/OutdoorsCurve")]
public class WaveOutdoorsCurve : WaveForPointBase {
    [System.Serializable]
    public class ElementSpawnCurve {
        public TypeBehaviourGnomes enemy;
        public TypePointSpawnOutdoors point;
        public AnimationCurve curve;

        /// <summary>
        /// Game time of this entry's last spawn; starts at 0.
        /// </summary>
        float timePreviewSpawn;
        public float timeStart;

        public ElementSpawnCurve() {
            curve = new AnimationCurve(new Keyframe[] {new Keyframe(0, 0), new Keyframe(120, 1)});
        }

        /// <summary>
        /// The curve value is spawns per second, so the delay is its reciprocal: with the default
        /// curve from 0 at 0 s to 1 at 120 s and flat tangents, 60 s in gives 0.5 and a 2 s delay;
        /// a value of 0 or less gives infinity, meaning no spawn.
        /// </summary>
        public float currentDeley {
            get {
                float currTime = 1 / curve.Evaluate(PauseManager.TimeOfGame - timeStart);
                return currTime <= 0 ? float.PositiveInfinity : currTime;
            }
        }

        /// <summary>
        /// Reading this changes state: a true result records now as the last spawn time, so it
        /// should be read once per check.
        /// </summary>
        public bool conditionSpawn {
            get {
                bool result = PauseManager.TimeOfGame >= timePreviewSpawn + currentDeley;
                if (result) {
                    timePreviewSpawn = PauseManager.TimeOfGame;
                }
                return result;
            }
        }

        /// <summary>
        /// Moves the last key to time timeStart, keeping its value and tangents.
        /// </summary>
        public void CorrectCurveToTime() {
            Keyframe timeEndKeyFrame = curve.keys[curve.keys.Length - 1];
            Keyframe newKeyFrame = new Keyframe(timeStart, timeEndKeyFrame.value, timeEndKeyFrame.inTangent, timeEndKeyFrame.outTangent);
            curve.MoveKey(curve.keys.Length - 1, newKeyFrame);
        }
    }

    [SerializeField]
    ElementSpawnCurve[] waves;
    Vector3 lastPosition;

    [SerializeField]
    bool avtoCorrectCurve = true;

    protected override int countElements {
        get {
            return  0;
        }
    }

    /// <summary>
    /// Editor reset leaves a single entry.
    /// </summary>
    void Reset() {
        waves = new ElementSpawnCurve[1];
    }

    protected override void Start() {
        base.Start();
        TryStartWaveProgramm();

        // Stamps every entry's start time here, so each curve measures time from this point.
        for (int iPoint = 0; iPoint < waves.Length; iPoint++) {
            waves[iPoint].timeStart = PauseManager.TimeOfGame;
        }
    }

    public override void TryStartWaveProgramm() {
        base.TryStartWaveProgramm();
        if (!isWasStarted && !enabled) {
            SetupStartWaveParametr();
        }
    }

    /// <summary>
    /// Does not yield to the base coroutine; it sets the start parameters itself and uses enabled
    /// as the on/off switch for spawning in Update.
    /// </summary>
    public override IEnumerator WaveProgramm() {
        SetupStartWaveParametr();
        enabled = true;

        yield return new MyYield(timeWaveFull, TypeTime.GameTime);
        enabled = false;
    }

    /// <summary>
    /// Latest key time over all curves, e.g. 120 with the default curve, giving 1 + 120 + 1 = 122 s
    /// with the default delays; an empty entry array makes Max throw InvalidOperationException.
    /// </summary>
    protected override float TimeProgrammSpawn {
        get {
            return waves.Max(a => a.curve.keys.Max(a1 => a1.time));
        }
        set {
            base.TimeProgrammSpawn = value;
        }
    }

    protected override Vector3 positionSpawn {
        get {
            return lastPosition;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        StartCoroutine(WaveProgramm());
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    /// <summary>
    /// lastPosition is set just before spawning because CreateNewMonster reads positionSpawn.
    /// </summary>
    protected override void Update() {
        base.Update();
        for (int i = 0; i < waves.Length; i++) {
            if (waves[i].conditionSpawn) {
                lastPosition = OutdoorPointsSpawn.GetPointFromType(waves[i].point);
                CreateNewMonster(waves[i].enemy);
            }
        }
    }

    public void CorrectCurveToTime() {
        if (avtoCorrectCurve) {
            for (int i = 0; i < waves.Length; i++) {
                waves[i].CorrectCurveToTime();
            }
        }
    }
}
