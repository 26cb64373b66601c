/*
 * Completes the step once the base delay has passed and the PathFromDrag found in Awake holds at
 * least one point. While enabled it disables the UIBattle and TapWeapon components. Completion
 * sets enabled to false, which runs OnDisable and turns them back on.
 */
using UnityEngine;

public class TutorialStep5_PC: TutorialController
{
    PathFromDrag lineElectricity;

    protected override bool isSuccessComplete
    {
        get
        {
            return base.isSuccessComplete && lineElectricity.PointsPath.Length > 0;
        }

        set
        {
            base.isSuccessComplete = value;
        }
    }

    private void Awake()
    {
        lineElectricity = FindObjectOfType<PathFromDrag>();
    }

    void OnEnable()
    {
        FindObjectOfType<UIBattle>().enabled = false;
        FindObjectOfType<TapWeapon>().enabled = false;
    }

    void OnDisable()
    {
        FindObjectOfType<UIBattle>().enabled = true;
        FindObjectOfType<TapWeapon>().enabled = true;
    }

    protected override void Update()
    {
        base.Update();
        if (isSuccessComplete)
        {
            OnCompleteTutorial(true);
        }
    }
}
