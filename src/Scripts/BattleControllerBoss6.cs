/*
 * Decides the outcome of a boss fight from two checks: victory once any object leaves the boss
 * registry group, and failure once no Flask-tagged objects remain in the scene. On victory it
 * first sorts the result by which flasks survived (both, only the left or only the right) and then
 * hands off to the base class.
 */
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class BattleControllerBoss6 : BattleControllerBase
{
    private bool bossWasKilled;
    private TypeCompleteLevel typeComplete;
    /// <summary>
    /// The enum name becomes the Unity tag string, so the project tag must read exactly Flask.
    /// </summary>
    private const TypeTags tagKeyObj = TypeTags.Flask;

    public enum TypeCompleteLevel
    {
        Unknown,
        VictoryFull,
        VictoryOnlyLeft,
        VictoryOnlyRight,
        Failed
    }

    protected override bool conditionOnLevelFailed
    {
        get
        {
            GameObject[] objs = FindKeyObjects();
            // FindGameObjectsWithTag returns an empty array when nothing matches, so the Length
            // test is what decides.
            bool failed = objs == null || (objs != null && objs.Length == 0);

            return failed;
        }
    }

    private GameObject[] FindKeyObjects()
    {
        return GameObject.FindGameObjectsWithTag(tagKeyObj.ToString());
    }

    protected override bool conditionOnLevelVictory
    {
        get
        {
            return bossWasKilled;
        }
    }

    protected override void Start()
    {
        base.Start();

        var BossGroup = ObjectsOfScene.GetRegustrGroupByType(TypeGameContent.Boss);
        BossGroup.OnUnRegistredObj += OnDestroyBoss;
    }

    private void CalculateTypeCompleteLevel()
    {
        var objs = FindKeyObjects();

        // With no flasks left, neither branch runs and typeComplete keeps its previous value.
        if (objs.Length >= 2)
        {
            typeComplete = TypeCompleteLevel.VictoryFull;
        }
        else if (objs.Length == 1)
        {
            var obj = objs[0].GetComponent<Flask_boss_6>();

            if (obj.isLeft)
            {
                typeComplete = TypeCompleteLevel.VictoryOnlyLeft;
            }
            else
            {
                typeComplete = TypeCompleteLevel.VictoryOnlyRight;
            }
        }
    }

    public override void CallVictory()
    {
        CalculateTypeCompleteLevel();
        base.CallVictory();
    }

    private void OnDestroyBoss(ObjectInfo obj)
    {
        bossWasKilled = true;
    }
}
