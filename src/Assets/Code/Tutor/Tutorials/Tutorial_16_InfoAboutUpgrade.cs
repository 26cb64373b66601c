/*
 * Applies UIPreparingBattle's Tutor16 mod with the serialized objects at start. It reverts that
 * mod when the tutorial completes, before the base completion handling runs.
 */
using UnityEngine;

public class Tutorial_16_InfoAboutUpgrade : TutorialTochs
{

    [SerializeField]
    private GameObject[] listIgnoreBlackEffect;

    protected override void Start()
    {
        base.Start();
        UIPreparingBattle.Tutor16_Mod(listIgnoreBlackEffect);
    }


    protected override void OnCompleteTutorial(bool success)
    {

        UIPreparingBattle.Tutor16_RevertMod();
        base.OnCompleteTutorial(success);
    }

}
