/*
 * Controller adding no behavior to TutorialController; it inherits the base timing and completion
 * methods.
 */
using UnityEngine;

public class TutorialStepBuildMechanism : TutorialController
{    

}
