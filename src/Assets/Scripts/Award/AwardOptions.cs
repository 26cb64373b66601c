/*
 * Holds the three per-star reward settings in an asset and maps them to star counts 1 to 3 through
 * the lazily built DictStars. GiveAwardByStars and GetExpByStars both look up the star options
 * through GetStarOptionByStars. An unknown count logs an error and gets a fresh default
 * StarOptions instead of throwing. Zero stars gives no reward, yet still earns half the one-star
 * experience.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Опции - награжения
/// </summary>
[CreateAssetMenu(fileName = "AwardOptions", menuName = "SettingFiles/Award")]
public class AwardOptions : ScriptableObject
{
    /// <summary>
    /// Built on the first read of DictStars and then kept, so assigning a different object to
    /// _1_Star, _2_Star or _3_Star afterwards is not seen by lookups.
    /// </summary>
    private Dictionary<int, StarOptions> dictStars;
    [Header("Награды за звезды")]
    [Tooltip("Награда за 1 звезду")]
    public StarOptions _1_Star;
    [Tooltip("Награда за 2 звезд")]
    public StarOptions _2_Star;
    [Tooltip("Награда за 3 звезд")]
    public StarOptions _3_Star;

    #region public methods
    public Dictionary<int, StarOptions> DictStars
    {
        get
        {
            if (dictStars == null)
            {
                dictStars = new Dictionary<int, StarOptions>();
                dictStars.Add(1, _1_Star);
                dictStars.Add(2, _2_Star);
                dictStars.Add(3, _3_Star);
            }
            return dictStars;
        }
        set
        {
            dictStars = value;
        }
    }

    public void GiveAwardByStars(int countStars)
    {
        // Zero stars skips the reward entirely; any other count goes through the lookup below.
        if (countStars == 0) return;
        Debug.Log("Выдаем награду за звезды - " + name);
        GetStarOptionByStars(countStars).TryGiveAward();
    }

    /// <summary>
    /// получить количество опыта(начисленное) за определенное количество звезд
    /// </summary>
    /// <param name="countStars"></param>
    /// <returns></returns>
    public int GetExpByStars(int countStars)
    {
        if (countStars == 0)
        {
            var star = GetStarOptionByStars(1);
            // Integer division, so a one-star experience of 15 gives 7 for zero stars.
            return star.experience / 2;
        }
        else
        {
            return GetStarOptionByStars(countStars).experience;
        }
    }

    /// <summary>
    /// получить опции за определенное количество звезд
    /// </summary>
    /// <param name="countStars"></param>
    /// <returns></returns>
    public StarOptions GetStarOptionByStars(int countStars)
    {
        if (DictStars.ContainsKey(countStars))
        {
            return DictStars[countStars];
        }
        else
        {
            Debug.LogError("неизвестное количество звезд");
            // The fallback has the field default experience of 10, so GetExpByStars returns 10 for
            // an unknown star count.
            return new StarOptions();
        }
    }
    #endregion

    /// <summary>
    /// Замеряет через TestPerfomace время выполнения TestPerfomance опций награды за 1 звезду, затем выводит его в лог
    /// </summary>
    [ContextMenu("TestPerfomance")]
    public void TestPerfomance()
    {
        StarOptions StarOption = GetStarOptionByStars(1);

        // Passes the one-star options' TestPerfomance method to TestPerfomace.TestTimeMetod and
        // logs whatever it returns.
        Debug.Log(TestPerfomace.TestTimeMetod(StarOption.TestPerfomance));
    }
}
