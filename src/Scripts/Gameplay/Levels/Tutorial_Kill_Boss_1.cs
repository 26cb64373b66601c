/*
 * Pauses the game on Start; CompleteTutorial unpauses it only when it is still paused.
 */
using UnityEngine;
using Torvalio.RegistrGameObjects;

public class Tutorial_Kill_Boss_1 : MonoBehaviour {

	// Use this for initialization
	private void Start () {

        PauseManager.IsPaused = true;
	}
	
    public void CompleteTutorial()
    {
        if (PauseManager.IsPaused)
        {
            PauseManager.IsPaused = false;
        }
    }
	
}
