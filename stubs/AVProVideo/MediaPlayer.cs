// Stand-in for RenderHeads AVPro Video, not AVPro: MediaPlayer, which opens and closes videos and raises their events (nothing is played or shown).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None = 0,
    }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            Closing,
        }
    }

    /// <summary>
    /// OpenVideoFromFile closes the open video (raising Closing), keeps the path in m_VideoPath, then raises MetaDataReady,
    /// ReadyToPlay and, with autoPlay, Started, at once (not over later frames), all with ErrorCode.None.
    /// CloseVideo raises Closing if a video is open.
    /// </summary>
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            RelativeToStreamingAssetsFolder = 2,
        }

        public string m_VideoPath;
        public bool m_Loop;
        [NonSerialized]
        private bool m_Open;

        [SerializeField]
        private MediaPlayerEvent m_events = new MediaPlayerEvent();

        public MediaPlayerEvent Events => m_events;

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            m_VideoPath = path;
            m_Open = true;
            Raise(MediaPlayerEvent.EventType.MetaDataReady);
            Raise(MediaPlayerEvent.EventType.ReadyToPlay);
            if (autoPlay)
            {
                Raise(MediaPlayerEvent.EventType.Started);
            }
            return true;
        }

        public void CloseVideo()
        {
            if (m_Open)
            {
                m_Open = false;
                Raise(MediaPlayerEvent.EventType.Closing);
            }
        }

        private void Raise(MediaPlayerEvent.EventType type)
        {
            m_events.Invoke(this, type, ErrorCode.None);
        }
    }
}
