/*
 * Base for components that play clips from a list. Awake falls back to the sibling AudioSource,
 * and Start calls Play when PlayOnStart is set. Play and the enable hooks are empty for subclasses
 * to override.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public abstract class AudioPlayer : MonoBehaviour {
    [SerializeField]
    protected AudioClip[] clips;
    [SerializeField]
    protected AudioSource audio_Source;
    [SerializeField]
    bool PlayOnStart = true;
    protected virtual void Awake()
    {
        if (audio_Source == null)
        {
            audio_Source = GetComponent<AudioSource>();
        }
    }
    protected virtual void OnEnable()
    {

    }
    protected virtual void OnDisable() { }

	// Use this for initialization
	protected virtual void Start ()
    {
        if (PlayOnStart)
        {
            Play();
        }
	}


    public virtual void Play( )
    {
       
    }
}
