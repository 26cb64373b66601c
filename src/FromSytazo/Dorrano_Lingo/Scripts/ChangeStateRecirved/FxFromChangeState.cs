/*
 * Plays a pooled particle effect while the state reported by the base ChangeStateRecirved matches
 * a configured setting. On each state change it first stops the running effect if that effect's
 * setting does not list the new state. It then spawns, through BuilderFXAsPool, the effect of the
 * first setting that has a real effect type and lists the new state. An effect whose setting also
 * lists the new state keeps playing: with states {2, 3}, a change from 2 to 3 leaves it running,
 * and a change to 5 stops it.
 */
using UnityEngine;
using System.Linq;


public class FxFromChangeState : ChangeStateRecirved
{
    [SerializeField] SettingFxForState[] fx;
    [System.Serializable]
    public class SettingFxForState
    {
        [SerializeField] string name = "fx name";
        public bool attach = true;
        public Transform overridePivot;
        public TypeParticleSystem fx;
        public int[] states;

        public bool ContainsAvalableFx()
        {
            // A setting whose fx is None is skipped during selection even if its states match.
            return !(fx == TypeParticleSystem.None);
        }

        public bool ContainsTargetState(int indexState)
        {
            return states.Contains(indexState);
        }
    }
    
    FxGroup instanceFx;
    SettingFxForState previousFx;

    protected override ActionByState[] actions { get => null; set => base.actions = value; }

    protected override void Awake()
    {
        base.Awake();
        previousFx = null;
    }
    private void OnDestroy()
    {
        if (instanceFx != null)
            instanceFx.Stop();
    }
    protected override void ExcuteAfterChangeState(int newState)
    {
        base.ExcuteAfterChangeState(newState);
        if (instanceFx != null && previousFx != null && !previousFx.ContainsTargetState(newState))
        {
            instanceFx.Stop();
            previousFx = null;
        }
        if (fx.Any(a => a.ContainsAvalableFx() && a.ContainsTargetState(newState)))
        {
            if (previousFx != null && previousFx.ContainsTargetState(newState))
                return;
            //любая проходящая проверку ячейка, используем первую.  
            previousFx = fx.First(a => a.ContainsAvalableFx() && a.ContainsTargetState(newState));
            Transform pivot = previousFx.overridePivot == null ? transform : previousFx.overridePivot;
            Vector3 position = pivot.position;
            Transform parentTransf = previousFx.attach ? pivot : null;
            instanceFx = BuilderFXAsPool.MakeByType(previousFx.fx, position, Quaternion.identity, parentTransf);
            instanceFx.Play();
        }
    }
}
