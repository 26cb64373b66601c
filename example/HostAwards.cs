// The host's part for the rewards: award data of the balance, the victory window and the award dialogs,
// built in code from the game's own classes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>Stars for 5, 10 and 15 candies; each star gives candies and experience.</summary>
    static AwardOptions Awards()
    {
        var awards = ScriptableObject.CreateInstance<AwardOptions>();
        StarOptions[] stars = { awards._1_Star, awards._2_Star, awards._3_Star };
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].neededCandys = 5 * (i + 1);
            stars[i].experience = 60 * (i + 1);
            Set(stars[i].awardRandom, "awards", new[] { Award(TypeAward.Candy, 5 * (i + 1)) });
        }
        return awards;
    }

    /// <summary>The location's awards: details at a fifth of the way.</summary>
    static AwardsOfLocation LocationAwards()
    {
        var awards = new AwardsOfLocation();
        var random = new AwardRandomazed();
        Set(random, "awards", new[] { Award(TypeAward.Details, 3) });
        Set(awards, "awards", new[] { new AwardsOfLocation.AwardOfLocation { name = "details", award = random, coeffProgressGiveAward = 0.2f } });
        return awards;
    }

    static Award Award(TypeAward type, int count)
    {
        var award = new Award { chance = 100 };
        Set(award, "type", type);
        Set(award, "minCount", count);
        Set(award, "maxCount", count);
        return award;
    }

    /// <summary>The victory window (stars, rewards) and the window that shows an award.</summary>
    static void AddAwardWindows()
    {
        GameObject victory = Engine.CreatePrefab("UIWindiwVictory");
        var stars = new Toggle[3];
        for (int i = 0; i < stars.Length; i++)
        {
            GameObject star = Engine.CreatePrefab("Star" + (i + 1));
            star.transform.SetParent(victory.transform);
            stars[i] = star.AddComponent<Toggle>();
        }
        UIStartsResultBattle uiStars = victory.AddComponent<UIStartsResultBattle>();
        Set(uiStars, "stars", stars);
        GiveAwardController give = victory.AddComponent<GiveAwardController>();
        Set(give, "uiWindow", victory.AddComponent<UIWindowVictory>());
        Set(give, "uiStars", uiStars);
        Engine.AddResource("UIDialogType/UIWindiwVictory", victory);
        Engine.AddResource("UIShowAward", AwardDialog("UIShowAward"));
    }
}
