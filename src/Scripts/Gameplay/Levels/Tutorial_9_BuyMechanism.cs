/*
 * Start puts the mechanism shop into the tutorial mode with exempt objects and a button callback
 * that returns control with success, and OnDestroy reverts it.
 */
using UnityEngine;

public class Tutorial_9_BuyMechanism : TutorialController {

    [SerializeField]
    private GameObject[] ignoreBlackEffect;

    protected override void Start()
    {
        base.Start();
        UIMechanismShop.Tutor9_Mod(ignoreBlackEffect, OnClickButtonShop);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UIMechanismShop.Tutor9_Revert();
    }

    private void OnClickButtonShop()
    {
        base.ReturnControll(true);
    }

}
