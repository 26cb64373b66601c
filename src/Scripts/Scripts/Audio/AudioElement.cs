/*
 * Registers its AudioSource with AudioController.i in Start and unregisters on destroy, so an
 * AudioController must already exist by then.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioElement : MonoBehaviour {
    [SerializeField]
	public AudioSource _audioSource;
	
	void Start()
	{
	
		if(_audioSource == null)
		{
			_audioSource = GetComponent<AudioSource>();
		}
		if(_audioSource != null)
		{
			AudioController.i.listAudioInScene.Add(this);
		}
	}
	void OnDestroy()
	{
		if(_audioSource != null)
		{
			AudioController.i.listAudioInScene.Remove(this);
		}
	}
	
	
}
