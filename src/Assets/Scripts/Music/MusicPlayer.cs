/*
 * Plays background music, picking random tracks from the menu group or from the selected
 * location's group and cross-fading between them. Setting activeClip fades out the current track
 * and fades in the new one. It then schedules a callback timeSwitchClip seconds before the new
 * clip ends, which either starts the next random track or only fades out. Each scene load sets
 * IsBattleLevel from LevelLoader and calls Play. Fade volumes are scaled by the music settings in
 * AudioData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Проигрыватель музыки
/// </summary>
public class MusicPlayer : AudioPlayer
{
    static public MusicPlayer i;

    /// <summary>
    /// When true, tracks follow one another at random and the source does not loop; when false, the
    /// clip loops.
    /// </summary>
    [SerializeField]
    bool avtoCaseTrack = true;

    [SerializeField]
    AudioClipsGroup menuClips;

    [SerializeField]
    AudioClipsGroup Location_1_Clips;

    [SerializeField]
    AudioClipsGroup Location_2_Clips;

    [SerializeField]
    AudioClipsGroup Location_3_Clips;

    [SerializeField]
    AudioClipsGroup Location_4_Clips;

    [SerializeField]
    AudioClipsGroup Location_5_Clips;

    [SerializeField]
    AudioClipsGroup Location_6_Clips;

    /// <summary>
    /// Maps location indexes 0 to 5 to the six location groups; any other index throws when a
    /// battle level is entered.
    /// </summary>
    Dictionary<int, AudioClipsGroup> dictLocationClips;

    [SerializeField]
    float timeSwitchClip = 3f;

    /// <summary>
    /// Taken from the source's starting volume in Awake; fades scale between 0 and this value.
    /// </summary>
    float maxVolume = 1;

    bool isBattleLevel;
    AudioClipsGroup currentGroupClips;

    public AudioClip activeClip
    {
        get { return audio_Source.clip; }
        set
        {
            // A null clip stops music at once, without fading and without cancelling running
            // coroutines.
            if (value == null)
            {
                audio_Source.clip = null;
                audio_Source.Stop();
                return;
            }
            // Cancels any running fade or pending end-of-clip callback, so only one schedule stays
            // active.
            StopAllCoroutines();
            if (audio_Source.isPlaying)
            {
                StartCoroutine(ProgrammSwitchClip(value));
            }
            else
            {
                audio_Source.clip = value;
                audio_Source.Play();
                audio_Source.volume = 0;
                StartCoroutine(UpVolumeSound());
                // Example: a 120 s clip with timeSwitchClip 3 calls OnClipReadyToComplete at 117
                // s, leaving 3 s to fade out.
                StartCoroutine(ProgrammExecuteAfterWait(audio_Source.clip.length - timeSwitchClip, OnClipReadyToComplete));
            }
        }
    }

    public bool IsBattleLevel
    {
        get
        {
            return isBattleLevel;
        }
        set
        {
            
            // Only a change of mode switches the group; the current track plays on until the next
            // Play.
            if (isBattleLevel != value)
            {
                isBattleLevel = value;
                if(value)
                {
                    currentGroupClips = dictLocationClips[LevelLoader.indexSelectedLocation];
                }
                else
                {
                    currentGroupClips = menuClips;
                }
            }
            
        }
    }

    float time
    {
        // Time.time, so fades follow scaled game time.
        get { return Time.time; }
    }

    protected override void Awake()
    {
        base.Awake();
        dictLocationClips = new Dictionary<int, AudioClipsGroup>();
        dictLocationClips.Add(0, Location_1_Clips);
        dictLocationClips.Add(1, Location_2_Clips);
        dictLocationClips.Add(2, Location_3_Clips);
        dictLocationClips.Add(3, Location_4_Clips);
        dictLocationClips.Add(4, Location_5_Clips);
        dictLocationClips.Add(5, Location_6_Clips);
        // Assigned on every Awake, so the most recently awakened player becomes MusicPlayer.i.
        i = this;
        audio_Source.loop = !avtoCaseTrack;
        // Must be read before any fade changes the volume.
        maxVolume = audio_Source.volume;
        currentGroupClips = menuClips;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        LevelLoader.OnCompleteEnterToLevel += OnCompleteEnterToLevel;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteEnterToLevel;
    }

    void Update()
    {
        // Restarts playback in auto mode whenever the source has stopped. While music is disabled,
        // Play returns early, so this check repeats every frame.
        if (!audio_Source.isPlaying && avtoCaseTrack && !PauseManager.IsPaused)
        {
            Play();
        }
    }

    [Serializable]
    public class AudioClipsGroup
    {
        const string formateString = ".mp3";

        [HideInInspector]
        public int previewIndexClip;

        [SerializeField]
        string pathToDirectory = "Musics";
        [SerializeField]
        string[] audioClips= new string[0];

        /// <summary>
        /// Длина массива обьектов
        /// </summary>
        public int Length
        {
            get
            {
                return audioClips.Length;
            }
        }

        /// <summary>
        /// Loads pathToDirectory/name from Resources on each call; when nothing is found it logs an
        /// error and returns null.
        /// </summary>
        public AudioClip GetClipAt(int index)
        {
            string fullName =  pathToDirectory+"/"+audioClips[index];

            AudioClip clip = Resources.Load<AudioClip>(fullName);
            if(clip ==null)
            {
                Debug.LogError("Не удалось загрузить музыку, мозможно неправильно указан путь - "+fullName);
            }
            return clip;
        }

        /// <summary>
        /// Excludes the previous index when there is more than one clip. Example: with 3 clips and
        /// previous 1, the candidates are {0, 2}; with a single clip, index 0 repeats.
        /// </summary>
        public AudioClip GetNextClip()
        {
            List<int> arrayRandomsWithOut = Enumerable.Range(0, Length).ToList<int>();
            if (arrayRandomsWithOut.Contains(previewIndexClip) && Length > 1)
            {
                arrayRandomsWithOut.Remove(previewIndexClip);
            }


            int index = arrayRandomsWithOut[UnityEngine.Random.Range(0, arrayRandomsWithOut.Count)];
            AudioClip clip = GetClipAt(index);
            previewIndexClip = index;

            return clip;
        }
    }

    void OnCompleteEnterToLevel()
    {
        
    }

    void OnLevelWasLoaded(int level)
    {
        // The mode must be updated before Play, so the right group is used.
        IsBattleLevel = LevelLoader.isBattleLevel;
        Play();
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        if(!AudioData.audioCustumSetting.enableMusic)
        {
            return;
        }
        base.Play();
        // Assigning activeClip crossfades when a track is playing, and otherwise fades the new one
        // in from silence.
        activeClip =  currentGroupClips.GetNextClip();
        
    }

    void StartLowVolumeSound()
    {
        StartCoroutine(LowVolumeSound());
    }

    /// <summary>
    /// mix falls from 1 to below 0 over timeSwitchClip seconds, which ends the loop. Example:
    /// maxVolume 0.8 and volumeMusic 0.5 give 0.5 × 0.8 × 0.5 = 0.2 halfway.
    /// </summary>
    IEnumerator LowVolumeSound()
    {
        float mix = 0;
        float timeStart = time;
        while (mix >=0)
        {
            mix = ((timeStart + timeSwitchClip) - time) / timeSwitchClip;
            if (AudioData.audioCustumSetting.enableMusic)
                audio_Source.volume = (mix * maxVolume) * AudioData.audioCustumSetting.volumeMusic;
            else
                audio_Source.volume = 0;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Mirror of LowVolumeSound: mix rises from 0, and the loop ends once it passes 1.
    /// </summary>
    IEnumerator UpVolumeSound()
    {
        float mix = 0;
        float timeStart = time;
        while (mix <= 1)
        {
            mix = (time - timeStart) / timeSwitchClip;
            if (AudioData.audioCustumSetting.enableMusic)
                audio_Source.volume = (mix * maxVolume) * AudioData.audioCustumSetting.volumeMusic;
            else
                audio_Source.volume = 0;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs fade-out, clip swap and fade-in in sequence, then schedules the next end-of-clip
    /// callback.
    /// </summary>
    IEnumerator ProgrammSwitchClip(AudioClip newClip)
    {
        yield return StartCoroutine(LowVolumeSound());
        audio_Source.clip = newClip;
        audio_Source.Play();
        yield return StartCoroutine(UpVolumeSound());
        StartCoroutine(ProgrammExecuteAfterWait(audio_Source.clip.length - timeSwitchClip, OnClipReadyToComplete));
    }

    IEnumerator ProgrammExecuteAfterWait(float time, Action method)
    {
        yield return new MyYield(time, TypeTime.GameTime);
        method();
    }

    /// <summary>
    /// In auto mode, the next track starts while this one is still playing, so activeClip
    /// crossfades; otherwise the looping clip is only faded down.
    /// </summary>
    void OnClipReadyToComplete()
    {
        if (avtoCaseTrack)
        {
            Play();
        }
        else
        {
            StartLowVolumeSound();
        }
    }
}
