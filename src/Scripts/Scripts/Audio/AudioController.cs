/*
 * Scene-wide registry of AudioElement sources, reached through the static i. Disabling the
 * component pauses every registered source and enabling it unpauses them; the pause callbacks
 * drive that toggle. A level load empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoBehaviour,IRecipientChangePause {

	
	public static AudioController i;
	public List<AudioElement> listAudioInScene  = new List<AudioElement>();
	void Awake()
	{
		i = this;
	}
	void OnEnable()
	{
		for(int i=0; i < listAudioInScene.Count;i++)
		{
			listAudioInScene[i]._audioSource.UnPause();
		}
	}
	void OnDisable()
	{
		for(int i=0; i < listAudioInScene.Count;i++)
		{
			listAudioInScene[i]._audioSource.Pause();
		}
	}
	void OnLevelWasLoaded(int level)
	{
		listAudioInScene.Clear();
	}

    public void OnPauseTime()
    {
        this.enabled = false ;
    }

    public void OnPlayTime()
    {
        this.enabled = true;
    }
}
