/*
 * Switches every listed component off and on in step with the game's pause state. While this
 * object is enabled it subscribes to PauseManager's pause and play events, turning the behaviours
 * off on pause and back on at play.
 */
using UnityEngine;

public class PauseToEnable : MonoBehaviour
{
    [SerializeField]
    MonoBehaviour[] behaviours;

    private void OnEnable()
    {
        PauseManager.OnPauseTime += OffComponents;
        PauseManager.OnPlayTime += OnComponents;
    }
    private void OnDisable()
    {
        PauseManager.OnPauseTime -= OffComponents;
        PauseManager.OnPlayTime -= OnComponents;
    }
    private void OnComponents()
    {
        for (int i = 0; i < behaviours.Length; i++)
        {
            behaviours[i].enabled = true;
        }
    }
    private void OffComponents()
    {
        for (int i = 0; i < behaviours.Length; i++)
        {
            behaviours[i].enabled = false;
        }
    }
}
