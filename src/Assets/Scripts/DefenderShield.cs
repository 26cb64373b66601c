/*
 * Runs a timed shield cycle. Enabling the component shows the renderer and collider and holds the
 * Enabled state for timeActive seconds of game time. It then hides them during Reload for
 * timeReload seconds, returns to Ready and disables itself. Each state change is reported through
 * OnChange as its integer value.
 */
using Torvalio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenderShield : MonoBehaviour, I_StateOfBehaviour
{
    [SerializeField]
    private Collider _collider;
    [SerializeField]
    private Renderer _render;
    [SerializeField]
    private float timeActive;
    [SerializeField]
    private float timeReload;
    private DefenderShieldState state = DefenderShieldState.Ready;

    public DefenderShieldState State
    {
        get => state;
        set
        {
            // OnChange fires only on a real change and after the new value is stored, so GetState
            // inside a handler already returns it.
            if (state != value)
            {
                state = value;
                OnChange?.Invoke((int)value);
            }
        }
    }
    public event Action<int> OnChange;
    public int GetState()
    {
        return (int)State;
    }

    private bool meshEnabled
    {
        // Reads as on only when both the renderer and the collider are enabled.
        get => _render.enabled && _collider.enabled;
        set
        {
            _render.enabled = value;
            _collider.enabled = value;
        }
    }

    private void Awake()
    {
        if(meshEnabled || this.enabled)
            Debug.LogError("MeshRenderer и Collider и this.enable изначально должны быть отключены");
    }

    private void OnEnable()
    {
        meshEnabled = true;
        StartCoroutine(ProgrammWorkShield());
    }

    private IEnumerator ProgrammWorkShield()
    {
        State = DefenderShieldState.Enabled;
        yield return PauseManager.WaitForSeconds(timeActive,TypeTime.GameTime);
        State = DefenderShieldState.Reload;
        meshEnabled = false;
        yield return PauseManager.WaitForSeconds(timeReload,TypeTime.GameTime);
        State = DefenderShieldState.Ready;
        // Turning itself off lets the next enable start the whole cycle again through OnEnable.
        this.enabled = false;
    }
}
