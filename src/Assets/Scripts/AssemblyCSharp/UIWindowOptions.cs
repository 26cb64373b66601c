/*
 * A settings window that shows the saved sound and music state; any toggle or slider change
 * rebuilds the audio settings from all four controls and saves them at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно настроек
/// </summary>
public class UIWindowOptions : UIWindowDialog
{
    [SerializeField]
    private Button buttonClose;
    [SerializeField]
    private Toggle toggleSound;
    [SerializeField]
    private Toggle toggleMusic;
    [SerializeField]
    private Slider sliderSound;
    [SerializeField]
    private Slider sliderMusic;

    protected override void Awake()
    {
        base.Awake();
        buttonClose.onClick.AddListener(StartHideWindow);

        // The controls are filled before the listeners are added, so loading the values does not
        // trigger a save.
        toggleSound.isOn = AudioData.audioCustumSetting.enableSound;
        toggleMusic.isOn = AudioData.audioCustumSetting.enableMusic;
        sliderSound.value = AudioData.audioCustumSetting.volumeSound;
        sliderMusic.value = AudioData.audioCustumSetting.volumeMusic;
        toggleSound.onValueChanged.AddListener(isOn => OnChangeSetting());
        toggleMusic.onValueChanged.AddListener(isOn => OnChangeSetting());
        sliderSound.onValueChanged.AddListener(value => OnChangeSetting());
        sliderMusic.onValueChanged.AddListener(value => OnChangeSetting());
    }

    /// <summary>
    /// Задает и сохраняет настройки звука по значениям окна
    /// </summary>
    private void OnChangeSetting()
    {
        // Each change builds a new settings object from all four controls, so the controls left
        // untouched are saved with their current values.
        AudioData.audioCustumSetting = new AudioData.AudioCustumSetting(toggleSound.isOn, toggleMusic.isOn, sliderSound.value, sliderMusic.value);
        AudioData.SaveAudioOptions();
    }
}
