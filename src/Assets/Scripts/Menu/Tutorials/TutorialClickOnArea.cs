using UnityEngine;

/// <summary>
/// Controller adding no behavior to TutorialController; it inherits the base timing and completion
/// methods.
/// </summary>
public class TutorialClickOnArea : TutorialController
{
    

}
