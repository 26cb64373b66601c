/*
 * Level-timed activator that only inherits TutorialActivatorForLevel behavior unchanged.
 */
using UnityEngine;

public class TutorialActivator_5 : TutorialActivatorForLevel
{

}
