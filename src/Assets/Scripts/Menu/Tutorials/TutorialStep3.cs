/*
 * Step that only inherits TutorialClickOnArea, which itself adds nothing to TutorialController.
 */
using UnityEngine;

public class TutorialStep3 : TutorialClickOnArea
{
   
}
