/*
 * Chooses at most one reward from a configured list, gives it, and returns it, or null when
 * nothing is chosen. TryGiveAward orders the list by descending chance and takes the first reward
 * whose GetResultChance succeeds. With alwaysGiveAward set, the whole pass repeats until one
 * succeeds, for up to 10001 passes. Otherwise only a single pass is made.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// рандомизатор награды - выбирает одну случайную награду в соответствии с настройками
/// </summary>
[Serializable]
public class AwardRandomazed
{
    [Tooltip("Всегда давать награду - если выбрано то награда гарантировано будет выбрана и дана игроку, за исключением случая когда все доступные награды это механизмы и все они уже есть у игрока в наличии")]
    [SerializeField]
    private bool alwaysGiveAward = true;
    [Tooltip("Список доступных наград - будет выбрана первая награда у которой сработает шанс")]
    [SerializeField]
    private Award[] awards = new Award[] { };
    #region public methods
    public Award TryGiveAward()
    {
        // The sorted array is stored back into the field, so the highest-chance reward always gets
        // the first roll.
        awards = awards.OrderByDescending(a => a.chance).ToArray();
        int tryesCount = 0;
        int maxTryesCount = 10000;
        Award awardsGived = null;
        // An empty list skips the loop, so the method logs and returns null. tryesCount goes from
        // 1 to 10001 before the bound fails.
        while (awards.Length > 0 && awardsGived == null && tryesCount <= maxTryesCount)
        {
            tryesCount++;
            for (int i = 0; i < awards.Length; i++)
            {
                var awardCurrent = awards[i];
                if (awardCurrent.GetResultChance())
                {
                    awardsGived = awardCurrent;
                    break;
                }
            }

            // Without alwaysGiveAward, one failed pass ends the attempt with no reward.
            if (!alwaysGiveAward)
                break;
        }
        if (awardsGived != null)
            awardsGived.GiveAward();
        else
            Debug.Log("Не выбрано не одной награды - потому как не сработал шанс ни в одну награду");
        return awardsGived;
    }
    #endregion
}
