/*
 * Keeps an AudioSource's volume and pause state in step with the sound or music settings in
 * AudioData. The settings are applied in Awake and again on each change while the component is
 * enabled. The inspector volume is kept as the base, so the result is base × setting volume, or 0
 * when that kind of audio is off. Example: base 0.5 and volumeSound 0.6 give 0.3.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LoadVolume : MonoBehaviour
{
    public TypeAudio typeAudio;
    AudioSource _audioSource;

    bool previousTargetEnabled;
    float startValueVolume = 1;

    void OnEnable()
    {
        AudioData.OnChangeSetting += GetSettingFromAudionData;
    }

    void OnDisable()
    {
        AudioData.OnChangeSetting -= GetSettingFromAudionData;
    }

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        startValueVolume = _audioSource.volume;
        GetSettingFromAudionData();
    }

    public void GetSettingFromAudionData()
    {
        if (typeAudio == TypeAudio.sound)
        {
            _audioSource.volume = AudioData.audioCustumSetting.enableSound ? (AudioData.audioCustumSetting.volumeSound * startValueVolume) : 0;
        }
        else if (typeAudio == TypeAudio.music)
        {
            _audioSource.volume = AudioData.audioCustumSetting.enableMusic ? (AudioData.audioCustumSetting.volumeMusic * startValueVolume) : 0;
        }

        // Any type other than sound follows the music flag. Pause or UnPause runs only when the
        // flag changes, and the stored flag starts false, so a first call with audio off does not
        // pause.
        bool targetEnabled = typeAudio == TypeAudio.sound ? AudioData.audioCustumSetting.enableSound : AudioData.audioCustumSetting.enableMusic;
        if (previousTargetEnabled != targetEnabled)
        {
            if (targetEnabled)
            {
                _audioSource.UnPause();
            }
            else
            {
                _audioSource.Pause();
            }
            previousTargetEnabled = targetEnabled;
        }
    }
}
