// Stand-in for Unity's engine, not Unity: AudioSource and AudioClip, as bookkeeping (nothing is heard).
namespace UnityEngine
{
    /// <summary>An art asset: a clip nobody handed in loads as a placeholder of length 0 (unknown: it plays until stopped).</summary>
    public sealed class AudioClip : Object, IArtAsset
    {
        private float m_Length;

        private AudioClip()
        {
        }

        /// <summary>Seconds; 0 for a placeholder.</summary>
        public float length => m_Length;

        /// <summary>For the host: a clip of lengthSamples / frequency seconds (the other arguments are not kept).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name ?? "", m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    /// <summary>
    /// Play starts the clip from the start, Pause holds it, UnPause goes on, Stop ends it. isPlaying is true while it plays:
    /// a clip that does not loop and has a length stops by itself once that much unscaled time has passed; a disabled or inactive source stops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        [System.NonSerialized]
        private bool m_Playing;
        [System.NonSerialized]
        private bool m_Paused;
        /// <summary>Seconds played before the current run (pauses cut runs).</summary>
        [System.NonSerialized]
        private float m_Played;
        [System.NonSerialized]
        private float m_RunStart;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        /// <summary>Kept between 0 and 1.</summary>
        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    m_Playing = false;
                }
                if (!m_Playing || m_Paused)
                {
                    return false;
                }
                float length = m_Clip == null ? 0f : m_Clip.length;
                if (!m_Loop && length > 0f && m_Played + (Time.unscaledTime - m_RunStart) >= length)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        /// <summary>Plays the clip from its start (nothing without a clip, or with a warning if the source is disabled or inactive).</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
            m_Played = 0f;
            m_RunStart = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Played = 0f;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                m_Paused = true;
                m_Played += Time.unscaledTime - m_RunStart;
            }
        }

        public void UnPause()
        {
            if (m_Playing && m_Paused)
            {
                m_Paused = false;
                m_RunStart = Time.unscaledTime;
            }
        }
    }
}
