/*
 * Makes a gnome stop and raise its shield whenever the shield is ready, and toggles another
 * component as the shield's state changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GnomeDefender : GnomeWithInventory
{
    [Header("Defender options")]
    [SerializeField]
    DefenderShield defenderShield;
    [SerializeField]
    MonoBehaviour disabledComponent;
    I_StateOfBehaviour ichangeStateShield;
    [SerializeField]
    float timeActivatationShield = 1;

    protected override void Awake()
    {
        base.Awake();
        ichangeStateShield = defenderShield as I_StateOfBehaviour;
        // Requires defenderShield to implement I_StateOfBehaviour; otherwise the cast gives null
        // and Awake throws.
        ichangeStateShield.OnChange += OnChangeStateShield;
    }





    void OnChangeStateShield(int intState)
    {
        DefenderShieldState state = (DefenderShieldState)intState;

        // Reload enables disabledComponent and Ready disables it; other states leave it unchanged.
        if (state == DefenderShieldState.Reload)
        {
            disabledComponent.enabled = true;
        }
        else if (state == DefenderShieldState.Ready)
        {
            disabledComponent.enabled = false;
        }
    }

    protected override void CheckSituation()
    {
        if (defenderShield.State == DefenderShieldState.Ready)
        {
            State = GnomeState.Action;
            // The cancel comes first because it stops all coroutines; a shield coroutine started
            // before it would be stopped too.
            TryCancelCurrentTask();
            StartCoroutine(ProgrammActiveShield());
        }
        else
        {
            base.CheckSituation();
        }
    }
    IEnumerator ProgrammActiveShield()
    {
        yield return PauseManager.WaitForSeconds(timeActivatationShield, TypeTime.GameTime);
        defenderShield.enabled = true;
        // Resumes the normal choose-and-check cycle once the shield is up.
        TryChoiceAction();
    }
}
