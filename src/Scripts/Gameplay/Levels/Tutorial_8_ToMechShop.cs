/*
 * Switches the preparation screen into this tutorial's mode on Start. It passes objects kept out
 * of the black effect and a shop-button callback that returns control with success, and OnDestroy
 * reverts the mode.
 */
using UnityEngine;
using Torvalio.RegistrGameObjects;

public class Tutorial_8_ToMechShop : TutorialController {

    [SerializeField]
    private GameObject[] ignoreBlackEffect;

    protected override void Start()
    {
        base.Start();
        UIPreparingBattle.Tutor8_Mod(ignoreBlackEffect, OnClickButtonShop);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UIPreparingBattle.Tutor8_RevertMod();
    }

    private void OnClickButtonShop()
    {
        base.ReturnControll(true);
    }

}
