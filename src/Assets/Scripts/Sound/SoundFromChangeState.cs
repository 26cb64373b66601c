/*
 * Plays sounds when the base class reports a state change. Each entry lists clips and the states
 * it covers, and a matching entry's random clip plays with that entry's loop setting. Moving
 * between states of the same entry keeps its clip running instead of restarting it. A state no
 * entry covers stops the sound.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundFromChangeState : ChangeStateRecirved
{
    [System.Serializable]
    public class SettingAudioForState
    {
        [SerializeField]
        string name = "sound 1";
        public AudioClip[] clips;
        public int[] states;
        public bool isLoop;
    }

    [SerializeField]
    SettingAudioForState[] sounds;

    AudioSource sourceAudio;

    int indexPreviewSound = -1;

    /// <summary>
    /// The getters return null in this class, so code reading actions or previousAction through it
    /// sees none; the setters still store into the base.
    /// </summary>
    protected override ChangeStateRecirved.ActionByState[] actions
    {
        get
        {
            return null;
        }
        set
        {
            base.actions = value;
        }
    }

    protected override ChangeStateRecirved.ActionByState previousAction
    {
        get
        {
            return null;
        }
        set
        {
            base.previousAction = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        sourceAudio = GetComponent<AudioSource>();
    }

    protected override void ExcuteAfterChangeState(int newState)
    {
        base.ExcuteAfterChangeState(newState);
        if (sounds.Length == 0)
        {
            return;
        }
        bool isPlaysSomeSound = false;
        // When several entries match, each newly matched one restarts playback, so the last
        // matching entry ends up playing and sets the loop flag.
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].clips.Length == 0)
            {
                continue;
            }

            if (sounds[i].states.Contains<int>(newState))
            {
                isPlaysSomeSound = true;
                sourceAudio.loop = sounds[i].isLoop;
                // Example: an entry covering states 1 and 2 keeps its clip running when the state
                // goes from 1 to 2.
                if (indexPreviewSound != i)
                {
                    sourceAudio.clip = sounds[i].clips[Random.Range(0, sounds[i].clips.Length)];
                    sourceAudio.Play();
                    indexPreviewSound = i;
                }
            }
        }
        if(!isPlaysSomeSound)
        {
            // Reset so that returning to a covered state starts a fresh clip.
            indexPreviewSound = -1;
        }


        
        if(!isPlaysSomeSound && sourceAudio.isPlaying)
        {
            sourceAudio.Stop();
        }
    }
}
