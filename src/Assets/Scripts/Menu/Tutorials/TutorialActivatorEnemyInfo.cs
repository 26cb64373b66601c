/*
 * Level-timed activator that adds nothing to TutorialActivatorForLevel's behavior.
 */
using UnityEngine;

public class TutorialActivatorEnemyInfo : TutorialActivatorForLevel
{

}
