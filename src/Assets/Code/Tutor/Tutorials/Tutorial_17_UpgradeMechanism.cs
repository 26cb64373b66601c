/*
 * Hands UIMechanismShop the objects for its Tutor17 mod plus a callback. When the shop invokes the
 * callback the step reports success, and OnDestroy reverts the mod.
 */
using UnityEngine;


public class Tutorial_17_UpgradeMechanism : TutorialController
{

    [SerializeField]
    private GameObject[] ignoreBlackEffect;

    protected override void Start()
    {
        base.Start();
        UIMechanismShop.Tutor17_Mod(ignoreBlackEffect, OnCompletTutor17);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UIMechanismShop.Tutor17_Revert();
    }

    private void OnCompletTutor17()
    {
        ReturnControll(true);
    }
}
