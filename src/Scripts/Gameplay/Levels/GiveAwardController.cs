/*
 * Turns the candies collected on a level into stars, an award and experience. Awake caches the
 * star thresholds and scales the tally duration by the level's result. Start adds the candies to
 * the player's total and runs a coroutine that counts them up, lighting stars as thresholds pass.
 * The final star count goes to GiveAward, and experience is given next, after the award window
 * closes if one opened. The dialog stays locked until experience finishes, and a killed boss is
 * then recorded.
 */
using UnityEngine;
using System.Collections;
using Torvalio.RegistrGameObjects;

public class GiveAwardController : MonoBehaviour
{
    [SerializeField]
    private UIWindowDialog uiWindow;

    [SerializeField]
    private UIStartsResultBattle uiStars;

    [SerializeField]
    private float timeUpParametrs = 1;

    private int countStars;

    private float progressStarts;

    private int countCandy;

    private int firstMax;
    private int secondMAx;
    private int thirdMax;

    /// <summary>
    /// The setter takes a candy count, not a fraction, and converts it with GetProgressByResult. It
    /// can only raise countStars, so the star count never drops while the tally climbs. Example: 15
    /// candies with thresholds 10, 20, 30 give 0.5, which lights one star.
    /// </summary>
    private float ProgressStars
    {
        get
        {
            return progressStarts;
        }

        set
        {
            float resultProgress = this.GetProgressByResult(value);
            if (resultProgress >= 0.3333333f)
            {
                countStars = 1;
            }

            if (resultProgress >= 0.6666666f)
            {
                countStars = 2;
            }

            if (resultProgress >= 1f)
            {
                countStars = 3;
            }

            this.uiStars.SetCountStartActive(countStars);
            this.progressStarts = resultProgress;
        }
    }

    private UIShowAward windowShowAward;

    protected void Awake()
    {
        this.countCandy = ObjectsOfScene.GetCountCandyOnLocation();
        firstMax = GameDataManager.CandysFor_1_Star;
        secondMAx = GameDataManager.CandysFor_2_Star;
        thirdMax = GameDataManager.CandysFor_3_Star;

        // The duration scales with the final result, and the clamp keeps it at least 0.1 s so the
        // tally loop runs and dividing by it stays finite. Example: a base of 1 and a result of
        // 0.5 give 0.5 s.
        timeUpParametrs *= (GetProgressByResult(countCandy));
        timeUpParametrs = Mathf.Clamp(timeUpParametrs, 0.1f, 999);
    }

    private void Start()
    {
        // Subscribing before the tally starts means an award raised by GiveAward reaches
        // ShowAwardWindow.
        GameDataManager.OnPlayerReceivedStarsAward += OnPlayerReceivedAward;

        GiveCandysToPlayer();


        this.StartProgrammGiveAward();
    }



    private void OnDestroy()
    {
        GameDataManager.OnPlayerReceivedStarsAward -= OnPlayerReceivedAward;
    }

    /// <summary>
    /// Maps a candy count to 0..1, with each of the three threshold bands adding up to a third.
    /// Example with thresholds 10, 20, 30 and 15 candies: 15/10 clamps to 1 (1/3), (15-10)/(20-10)
    /// = 0.5 (1/6), (15-20)/10 clamps to 0, so the total is 0.5. The float parameter keeps every
    /// division in floating point.
    /// </summary>
    private float GetProgressByResult(float currentCandys)
    {
        float progressFirst = Mathf.Clamp01(currentCandys / firstMax);

        float progressSecond = Mathf.Clamp01((currentCandys - this.firstMax) / (this.secondMAx - firstMax));

        float progressTHird = Mathf.Clamp01((currentCandys - this.secondMAx) / (this.thirdMax - secondMAx));

        float progressStart_1 = progressFirst / 3;

        float progressStart_2 = progressSecond / 3;

        float progressStart_3 = progressTHird / 3;

        float result = Mathf.Clamp01(progressStart_1 + progressStart_2 + progressStart_3);
        return result;
    }

    private static void GiveCandysToPlayer()
    {
        int countCandys = ObjectsOfScene.GetCountCandyOnLocation();
        GameDataManager.CountCandys += countCandys;

    }

    public void StartProgrammGiveAward()
    {
        StartCoroutine(this.ProgrammGiveAwards());
    }

    IEnumerator ProgrammGiveAwards()
    {
        this.uiWindow.Interactable = false;

        int currentCountCandy = 0;

        float passedTime = 0;

        while (passedTime < timeUpParametrs)
        {
            yield return new WaitForEndOfFrame();
            passedTime += Time.deltaTime;

            float proggress = Mathf.Clamp01(passedTime / timeUpParametrs);
            // Candies shown so far are the level total times the elapsed fraction, truncated. On
            // the last pass the fraction clamps to 1, so the full count is applied.
            currentCountCandy = (int)(this.countCandy * proggress);
            this.ProgressStars = currentCountCandy;
        }

        Debug.Log("подсчет количество набранных звезд завершен");
        GameDataManager.GiveAward(this.countStars);
        // If GiveAward raised the award event synchronously, ShowAwardWindow has already set the
        // window, and experience waits for OnCloseWindowShowAward; otherwise it starts here.
        if (this.windowShowAward == null)
        {
            this.OnPlayerCompleteReceivedAward();
        }
    }

    private void OnPlayerReceivedAward(Award award)
    {
        Debug.Log("player received award =  " + award.ToString());
        ShowAwardWindow(award);
    }

    private void ShowAwardWindow(Award award)
    {
        this.windowShowAward = UIWindowDialog.OpenDialog<UIShowAward>(OnCloseWindowShowAward);

        Sprite spriteAward = award.GetSpriteAward();

        this.windowShowAward.Init(spriteAward, award.count);
    }

    private void OnCloseWindowShowAward()
    {
        Debug.Log("close window award");
        OnPlayerCompleteReceivedAward();
    }


    private void OnPlayerCompleteReceivedAward()
    {
        GiveExp();
    }

    private void GiveExp()
    {
        // Subscribe before calling GiveExperience and unsubscribe in the handler, so the
        // completion callback runs once per call.
        GameDataManager.OnCompleteGiveExperience += OnCompleteGiveExperience;
        GameDataManager.GiveExperience(this.countStars, this.timeUpParametrs);
    }

    private void OnCompleteGiveExperience()
    {
        GameDataManager.OnCompleteGiveExperience -= OnCompleteGiveExperience;
        this.uiWindow.Interactable = true;
        Debug.Log("Подсчет получения опыта завершен");
        TrySaveFactKilledBoss();
    }

    public void TrySaveFactKilledBoss()
    {
        ObjectInfo[] bossesFounded = ObjectsOfScene.GetObjectsByType(TypeGameContent.Boss, true);
        if (bossesFounded.Length > 0)
        {
            ObjectInfo bossFounded = bossesFounded[0];
            BossInfo bossInfo = (bossFounded as BossInfo);
            TypeBehaviourBoss type = bossInfo.type;
            GameDataManager.GetBalanceOptions().SaveFactKilledBoss(type);
        }
    }
}
