/*
 * Relays pause and play events from PauseManager to every AnimatorsController in the scene through
 * IRecipientChangePause.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseManegerMediator : MonoBehaviour
{
    List<IRecipientChangePause> targetInterfaces = new List<IRecipientChangePause>();

    private void OnEnable()
    {
        PauseManager.OnPauseTime += OnPauseTime;
        PauseManager.OnPlayTime += OnPlayTime;
    }

    private void OnDisable()
    {
        PauseManager.OnPauseTime -= OnPauseTime;
        PauseManager.OnPlayTime -= OnPlayTime;
    }

    private void FindAllTarget()
    {
        targetInterfaces.Clear();
        Torvalio.AnimatorsController.AnimatorsController[] foundCharacters = FindObjectsOfType< Torvalio.AnimatorsController.AnimatorsController > ();
        for (int i = 0; i < foundCharacters.Length; i++)
        {
            if (foundCharacters[i] != null)
            {
                targetInterfaces.Add(foundCharacters[i]);
            }
        }
    }


    private void OnPlayTime()
    {
        foreach (var item in targetInterfaces)
        {
            item.OnPlayTime();
        }
    }

    private void OnPauseTime()
    {
        // The scene is searched only on pause, so play resumes just the controllers found at the
        // last pause, and one created while paused is not resumed. Before any pause the list is
        // empty, so a play event reaches no one.
        FindAllTarget();
        foreach (var item in targetInterfaces)
        {
            item.OnPauseTime();
        }
    }
}
