/*
 * Replaces the base rules: victory at twelve or more candies on the location, failure as soon as
 * jelly spawning completes.
 */
using UnityEngine;

public class BattleControllerMinCandy : BattleControllerOveral
{
    private const int minCountCandys = 12;

    protected override bool conditionOnLevelVictory
    {
        get
        {
            return countCandyOnLOcation >= minCountCandys;
        }

    }

    protected override bool conditionOnLevelFailed
    {
        get
        {
            return isCompleteJellySpawns;
        }
    }


}
