/*
 * Health receiver that, when health falls to zero or below, revives at coeffHpAfterReborn of max
 * HP and raises OnRebornPhoenix if its game-time cooldown has passed; otherwise it dies normally.
 */
using UnityEngine;
using System;

public class DamageReceiverPhoenix : DamageRecerver
{
    [SerializeField]
    private float coeffHpAfterReborn = 0.8f;
    [SerializeField]
    private float timeReloadAbility = 3f;
    /// <summary>
    /// Set far in the past so that the ability is ready from the start.
    /// </summary>
    private float timeLastUseAbility = -9999;
    public event System.Action OnRebornPhoenix;
    private bool readyAbility
    {
        get
        {
            return currentTime >= timeLastUseAbility + timeReloadAbility;
        }
    }
    private float currentTime
    {
        get
        {
            return PauseManager.GetTime(TypeTime.GameTime);
        }
    }

    protected override void TryDeath()
    {
        if (readyAbility)
        {
            timeLastUseAbility = currentTime;
            // HP 10 with a coefficient of 0.8 restores 8; because the stored health is already at
            // or below zero, this set does not trigger death again.
            CurrentHP = HP * coeffHpAfterReborn;
            if (OnRebornPhoenix != null)
                OnRebornPhoenix();
        }
        else
        {
            base.TryDeath();
        }       
    }   
}
