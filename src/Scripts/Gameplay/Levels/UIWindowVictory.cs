/*
 * Victory dialog built on UIWindowFailed. It caches the level's candy count in Awake and reports
 * the highest star threshold reached when the result is recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using Torvalio.RegistrGameObjects;

public class UIWindowVictory : UIWindowFailed
{
    private int countCandys;

    protected override void Awake()
    {
        base.Awake();
        countCandys = ObjectsOfScene.GetCountCandyOnLocation();
    }

    protected override void AddResultCompletedLevel()
    {
        int countStarts = 0;
        int firstMax = GameDataManager.CandysFor_1_Star;
        int secondMAx = GameDataManager.CandysFor_2_Star;
        int thirdMax = GameDataManager.CandysFor_3_Star;

        // Example with thresholds 10, 20, 30: 25 candies give 2 stars, and 5 candies give 0.
        if (countCandys >= thirdMax)
        {
            countStarts = 3;
        }
        else if (countCandys >= secondMAx)
        {
            countStarts = 2;
        }
        else if (countCandys >= firstMax)
        {
            countStarts = 1;
        }
        GameDataManager.AddResultCompletedLevel(countStarts);
    }
}
