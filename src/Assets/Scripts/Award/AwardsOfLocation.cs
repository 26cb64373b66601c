/*
 * Gives a location's milestone rewards as its progress bar crosses the thresholds.
 * DetectEventGiveAward compares the previous and current progress against each milestone's
 * coeffProgressGiveAward. When a later threshold has been reached, it rolls the reward of the last
 * reached milestone in array order. OnPlayerReceivedAward is raised only when that roll actually
 * returns an award. At most one milestone pays out per call.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class AwardsOfLocation
{
    public event System.Action<Award> OnPlayerReceivedAward;

    [SerializeField]
    AwardOfLocation[] awards;
    [SerializeField]
    string name = "penthouse";

    public void DetectEventGiveAward(float previousExpProgressOfLocation, float expProgressOfLocation)
    {
        // Example with thresholds 0.3 and 0.6, previous 0.25 and current 0.65. previouslyHadAward
        // is false and nowReadyGiveAward is true, so only the 0.6 milestone's reward is rolled and
        // the 0.3 one is passed over.
        bool previouslyHadAward = awards.Any(a => a.coeffProgressGiveAward <= previousExpProgressOfLocation);
        bool nowReadyGiveAward = awards.Any(a => a.coeffProgressGiveAward <= expProgressOfLocation);

        var currentAwardOfLocation = awards.LastOrDefault(a => a.coeffProgressGiveAward <= expProgressOfLocation);
        var previousAwardOfLocation = awards.LastOrDefault(a => a.coeffProgressGiveAward <= previousExpProgressOfLocation);

        // The second case covers progress that had already reached a milestone. It pays out only
        // if the last reached threshold is now strictly higher than before. && binds tighter than
        // ||.
        bool playerReadyReceiveAward = (!previouslyHadAward) && nowReadyGiveAward ||
            (previouslyHadAward && nowReadyGiveAward && previousAwardOfLocation.coeffProgressGiveAward < currentAwardOfLocation.coeffProgressGiveAward);
        if (playerReadyReceiveAward)
            TryGiveAward(currentAwardOfLocation);
    }

    private void TryGiveAward(AwardOfLocation currentAwardOfLocation)
    {
        Debug.Log("Игрок получает награду положенную по прогрессу локации");
        var awardGived = currentAwardOfLocation.award.TryGiveAward();
        if (awardGived != null)
        {
            if (this.OnPlayerReceivedAward != null)
                OnPlayerReceivedAward(awardGived);
        }
    }

    /// <summary>
    /// Возвращает индекс последней не полученной где-то между этим и предыдущим прогрессом награды,что-бы беспрепятсвенно считать награды
    /// </summary>
    /// <param name="expProgressOfLocation"></param>
    /// <returns></returns>
    public int GetLastIndexNotReceivedAward(float expProgressOfLocation)
    {
        // First throws when no threshold is at or above the progress. CheckNotReceivedAward tests
        // exactly that condition and can be called beforehand.
        AwardOfLocation award = awards.First(a => a.coeffProgressGiveAward >= expProgressOfLocation);
        return awards.ToList().IndexOf(award);
    }

    public bool CheckNotReceivedAward(float expProgressOfLocation)
    {
        return awards.Any(a => a.coeffProgressGiveAward >= expProgressOfLocation);
    }

    [Serializable]
    public struct AwardOfLocation
    {
        public string name;
        [Tooltip("рандомизатор награды - выбирает одну случайную награду в соответствии с настройками")]
        public AwardRandomazed award;
        [Tooltip("Минимальный прогресс получения награды - отметка на прогресс баре после достижения которой дается награда")]
        public float coeffProgressGiveAward;
    }
}
