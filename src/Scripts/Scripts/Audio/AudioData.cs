/*
 * Holds the sound and music settings in a static object and keeps them under one PlayerPrefs key
 * through XMLSaverToPlayerPrefs. It raises OnChangeSetting so listeners can apply them. Awake
 * loads the saved settings or writes defaults, and Start and every scene load raise the event.
 * Update polls for field changes against a private copy.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;

[AddComponentMenu("Audio/AudioData")]
public class AudioData : MonoBehaviour {
	
	public static AudioData i; 

	[System.Serializable]
	public class AudioCustumSetting
	{
	/// <summary>
	/// значение отображающее включен ли звук
	/// </summary>
		public bool enableSound;
	/// <summary>
	/// значение отображающее включена ли музыка
	/// </summary>
		public bool enableMusic;

		public float volumeSound;
		public float volumeMusic;
		public AudioCustumSetting()
		{
			enableSound = true;
			enableMusic = true;
			volumeSound = 1;
			volumeMusic = 1;
		}
		public AudioCustumSetting(bool _enableSound,bool _enableMusic,float  _volumeSound,float _volumeMusic)
		{
			enableSound = _enableSound;
			enableMusic = _enableMusic;
			volumeSound = _volumeSound;
			volumeMusic = _volumeMusic;
		}
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Field-by-field comparison, used by Update to spot edits made to the shared settings
        /// object.
        /// </summary>
        public static bool operator ==(AudioCustumSetting a , AudioCustumSetting b)
        {
            return a.enableMusic == b.enableMusic && a.enableSound == b.enableSound && a.volumeMusic == b.volumeMusic && a.volumeSound == b.volumeSound;
        }
        public static bool operator !=(AudioCustumSetting a, AudioCustumSetting b)
        {
            return a.enableMusic != b.enableMusic || a.enableSound != b.enableSound || a.volumeMusic != b.volumeMusic || a.volumeSound != b.volumeSound;
        }
    }

	const string keySavePrefs = "CustomAudioSetting";

	public static AudioCustumSetting audioCustumSetting = new AudioCustumSetting();
    /// <summary>
    /// Starts unlike the constructor defaults (true, true, 1, 1), so with those settings the first
    /// Update raises OnChangeSetting again.
    /// </summary>
    AudioCustumSetting previousAudioSetting = new AudioCustumSetting(false, false, 35, 56); 

    public static event System.Action OnChangeSetting;

    /// <summary>
    /// Called by the Unity editor on Reset; removing the saved key makes the next Awake write fresh
    /// defaults.
    /// </summary>
    private void Reset()
    {
        if (PlayerPrefs.HasKey(keySavePrefs))
        {
            PlayerPrefs.DeleteKey(keySavePrefs);
        }
    }

    void Awake () {
		i = this;
		// With no saved key, defaults are saved at once so later loads find data.
		if (!PlayerPrefs.HasKey (keySavePrefs)) {
			
			audioCustumSetting = new AudioCustumSetting ();
			SaveAudioOptions ();
		} else {
			LoadAudioOptions();
		}
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Start()
    {
        CallEventChangeSetting();
    }

    private void Update()
    {
        if (previousAudioSetting != audioCustumSetting)
        {
            CallEventChangeSetting();
            // Stores a new copy, not a reference. Pointing previousAudioSetting at the shared
            // object would make the comparison always equal, so later edits would go unnoticed.
            previousAudioSetting = new AudioCustumSetting(audioCustumSetting.enableSound, audioCustumSetting.enableMusic, audioCustumSetting.volumeSound, audioCustumSetting.volumeMusic);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        CallEventChangeSetting();
    }

    /// <summary>
    /// Edits to audioCustumSetting are saved only when this is called.
    /// </summary>
    public static void SaveAudioOptions()
	{
		XMLSaverToPlayerPrefs<AudioCustumSetting> save = new XMLSaverToPlayerPrefs<AudioCustumSetting>(keySavePrefs);
		save.Save (audioCustumSetting);
	}

    
	/// <summary>
	/// Replaces the static object, so code holding the old reference keeps the previous values.
	/// </summary>
	public static void LoadAudioOptions()
    {
		XMLSaverToPlayerPrefs<AudioCustumSetting> load = new XMLSaverToPlayerPrefs<AudioCustumSetting>(keySavePrefs);
		audioCustumSetting = load.Load ();
	}

	public static void CallEventChangeSetting()
	{
        if (OnChangeSetting != null)
            OnChangeSetting();
	}
}
