/*
 * Holds one star count's reward settings: a reward randomizer, a candy requirement and the
 * experience granted. TryGiveAward rolls through awardRandom. It raises OnPlayerReceivedAward only
 * when the roll returns an award, so listeners never receive null.
 */
using System;
using UnityEngine;

/// <summary>
/// Опции вознаграждения за звезды
/// </summary>
[Serializable]
public class StarOptions
{
    public AwardRandomazed awardRandom;

    [Tooltip("Количество конфет необходимое для получения награды")]
    public int neededCandys = 5;

    /// <summary>
    /// Событие получения награда
    /// </summary>
    public event Action<Award> OnPlayerReceivedAward;

    /// <summary>
    /// Опыт за звезды
    /// </summary>
    [Tooltip("Опыт за звезды")]
    public int experience = 10;

    public void TestPerfomance()
    {
        TestPerfomace.TestTimeMetod(TryGiveAward);
    }

    #region public methods
    public void TryGiveAward()
    {
        var award=awardRandom.TryGiveAward();
        if (award != null)
        {
            if (this.OnPlayerReceivedAward != null)
                OnPlayerReceivedAward(award);
        }
    }
    #endregion
}
