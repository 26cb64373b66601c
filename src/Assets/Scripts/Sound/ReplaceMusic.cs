/*
 * On start, hands this clip to the music player, which crossfades if music is already playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReplaceMusic : MonoBehaviour
{
    [SerializeField]
    AudioClip clip;

    void Start()
    {
        MusicPlayer.i.activeClip = clip;
    }
}
