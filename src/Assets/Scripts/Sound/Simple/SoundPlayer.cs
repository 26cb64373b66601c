/*
 * Plays a random clip from the base clips, either when enabled if playOnEnable is set or whenever
 * Play is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundPlayer : AudioPlayer
{
    [SerializeField]
    bool playOnEnable;

    [SerializeField]
    float chansePlay = 1;

    void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }

    

    public override void Play()
    {
        base.Play();
        // Plays with probability chansePlay: at 0.25 about a quarter of calls play, and at 1 every
        // call does.
        if (clips.Length > 0 && chansePlay >= Random.Range(0f, 1f))
        {
            audio_Source.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
            audio_Source.Play();
        }
    }
}
