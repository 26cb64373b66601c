/*
 * Wave that groups other wave prefabs: its full time is the children's combined time plus a start
 * delay, and its coroutine waits that delay after the base bookkeeping, leaving subclasses to run
 * the children afterwards.
 */
using UnityEngine;
using System.Collections;

public abstract class WaveGroup : WaveBase {
    [SerializeField]
    float timeStartDelay = 2;
    [SerializeField]
    public WaveBase[] wavesPrefab = new WaveBase[0];

    public override float timeWaveFull {
        get {
            return timeWaves + timeStartDelay;
        }
        set {
            base.timeWaveFull = value;
        }
    }

    /// <summary>
    /// Subclasses compute this from the child prefabs; 0 by default.
    /// </summary>
    protected virtual float timeWaves{
        get;
        set;
    }

    public override IEnumerator WaveProgramm() {
        yield return StartCoroutine(base.WaveProgramm());
        yield return new MyYield(timeStartDelay, TypeTime.GameTime);
    }
}
