/*
 * Plays clips through one AudioSource that persists across scenes and is created on first use. A
 * LoadVolume on it applies the audio settings. Each call refreshes the volume and replaces
 * whatever clip is playing.
 */
using UnityEngine;

public static class StaticSoundPlayer
{
    static GameObject instancePlayer;
    static AudioSource instanceAudioSource;
    const float volume = 0.7f;
    static LoadVolume _loadVolume;

    public static void Play(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        if(instancePlayer==null)
        {
            CreateInstance();
        }

        _loadVolume.GetSettingFromAudionData();


        instanceAudioSource.clip = clip;
        instanceAudioSource.Play();
    }

    static void CreateInstance()
    {
        instancePlayer = new GameObject("StaticSoundPlayer");
        instanceAudioSource = instancePlayer.AddComponent<AudioSource>();
        // Set before LoadVolume is added, whose Awake takes this 0.7 as its base volume.
        instanceAudioSource.volume = volume;
        _loadVolume = instancePlayer.AddComponent<LoadVolume>();
        Object.DontDestroyOnLoad(instancePlayer);
    }
}
