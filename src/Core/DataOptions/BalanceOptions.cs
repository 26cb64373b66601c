/*
 * Central balance asset that wraps the save manager's player progress and picks the battle balance
 * for the next fight. Init must run first: it sets up the progress, hooks scene loading, and
 * computes currentBattle, which GetBattleOptions returns. Location helpers assume playerLevels is
 * laid out as consecutive blocks of ten levels per location, in TypeLocation order. Some progress
 * changes save at once, while others leave saving to the caller.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
[CreateAssetMenu(fileName = "BalanceOptions", menuName = "SettingFiles/Balance")]
public class BalanceOptions : ScriptableObject
{
    private const string keySave = "KeySavePlayerData";
    public UserSavesManeger userSavesManeger;
    public PlayerLevel[] playerLevels;

    [Tooltip("Если по какой то причине будет неизвестно какой баланс использовать будет загружен этот")]
    public BattleOptions defautBalanceOfBattle;
    public LocationOptions[] locations;
    [Tooltip("Используемый баланс в бою предназначенный для обучения игрока")]
    public BattleOptions[] balancesOfTutorial;



    /// <summary>
    /// Stays null until Init computes it, and is recomputed on every scene load.
    /// </summary>
    BattleOptions currentBattle;

    #region Locations

    /// <summary>
    /// Saves immediately, like SetFactShowComics and SaveFactKilledBoss.
    /// SetFactCompleteBasicTutorial, AddResultCompletedLevel and SetExperience do not save.
    /// </summary>
    internal void OpenLockLocation(TypeLocation type)
    {
        userSavesManeger.playerProgress.OpenLockLocation(type);
        Save();
    }

    public LocationOptions GetLocationByType(TypeLocation type)
    {
        // Locations are indexed by the enum's integer value, so the array order must follow
        // TypeLocation. An index past the end logs an error and returns null.
        int index = (int)type;
        if (index < locations.Length)
            return locations[index];
        Debug.LogError("запрашиваемой локации не существует");
        return null;
    }

    public AwardsOfLocation currentAwardOfLocation
    {
        get
        {
            // The location index comes from the player's level and goes to GetAwardOfLocation,
            // which indexes locations without the bounds check used in GetLocationByType.
            int index = userSavesManeger.playerProgress.GetIndexLocationFromLevelPlayer();
            return GetAwardOfLocation(index);
        }
    }

    public AwardsOfLocation GetAwardOfLocation(int indexLocation)
    {
        return locations[indexLocation].award;
    }

    #endregion Locations

    #region FactsComics

    public bool CheckShowFact(int id) => userSavesManeger.playerProgress.CheckShowFactComics(id);

    public bool CheckReadyGiveBossOfLocation(int indexLoc) => userSavesManeger.playerProgress.CheckReadyGiveBossOfLocation(indexLoc);
    public bool CheckBossCompleted(int indexLocation) => userSavesManeger.playerProgress.CheckBossCompleted(indexLocation);


    public void SetFactShowComics(int id)
    {
        userSavesManeger.playerProgress.SetFactShowComics(id);
        Save();
    }

    public void SetFactCompleteBasicTutorial() => userSavesManeger.playerProgress.SetFactCompleteBasicTutorial();
    public bool CheckFactNotCompleteBasicTutorial() => userSavesManeger.playerProgress.CheckFactNotCompleteBasicTutorial(balancesOfTutorial.Length);

    #endregion FactsComics

    /// <summary>
    /// Builds a new saver bound to keySave on every access.
    /// </summary>
    private static XMLSaverToPlayerPrefs<PlayerProgress> xmlSaver => new XMLSaverToPlayerPrefs<PlayerProgress>(keySave);



    /// <summary>
    /// Each call adds another sceneLoaded handler, so calling it more than once makes the
    /// recalculation run several times per load.
    /// </summary>
    public void Init()
    {
        userSavesManeger.playerProgress.Init();
        SceneManager.sceneLoaded += OnSceneWasLoaded;

        CalculateCurrentBattle();
    }



    void OnSceneWasLoaded(Scene arg0, LoadSceneMode arg1) => CalculateCurrentBattle();

    /// <summary>
    /// Priority is tutorial, then boss, then player level. While the basic tutorial is unfinished,
    /// the tutorial balance at the progress index is used. Otherwise a boss-ready selected location
    /// uses its own battleOptions, and any other case uses the clamped player level's balance. A
    /// null result falls back to defautBalanceOfBattle with an error log.
    /// </summary>
    void CalculateCurrentBattle()
    {
        int indexLocation = LevelLoader.indexSelectedLocation;
        int indexLevelPlayer = GetCurrentIndexLevelPlayer();
        bool tutorialIsCompleted = !userSavesManeger.playerProgress.CheckFactNotCompleteBasicTutorial(balancesOfTutorial.Length);
        if (tutorialIsCompleted == false)
        {
            int indexBalance = userSavesManeger.playerProgress.GetIndexBasicTutorial();
            currentBattle = balancesOfTutorial[indexBalance];
            return;
        }

        bool bossIsReady = CheckReadyGiveBossOfLocation(indexLocation);
        if (bossIsReady)
        {
            var locationOptions = locations[indexLocation];

            var balanceBattla = locationOptions.battleOptions;
            currentBattle = balanceBattla;
        }
        else
        {
            var currentLevelPlayer = playerLevels[indexLevelPlayer];
            currentBattle = currentLevelPlayer.balanceOfBattle;
        }


        if (currentBattle == null)
        {
            Debug.LogError("Файл баланса не закреплен в уровне игрока index = " + indexLevelPlayer + " | name = " + playerLevels[indexLevelPlayer].name);
            currentBattle = defautBalanceOfBattle;
        }
    }


    public void SaveFactKilledBoss(TypeBehaviourBoss type)
    {
        userSavesManeger.playerProgress.SaveFactKillBoss(type);
        Save();
    }

    /// <summary>
    /// Resets the progress defaults and then reverts the save manager to its defaults.
    /// </summary>
    void InitDefautValues()
    {
        userSavesManeger.playerProgress.InitDefautValueEndSave();
        RevertToDefautValues();
    }

    public BattleOptions GetBattleOptions() => currentBattle;

    public PlayerLevel GetCurrentPlayerLevel()
    {
        int currrentIndex = GetCurrentIndexLevelPlayer();
        return playerLevels[currrentIndex];
    }

    public PlayerLevel GetPlayerLevel(int index)
    {
        if (index < playerLevels.Length)
            return playerLevels[index];
        Debug.LogError("index out of range");
        // An out-of-range index yields a blank level with ExperienceMax 100 and no battle balance,
        // rather than null.
        return new PlayerLevel();
    }

    /// <summary>
    /// Ten player levels per location; used both for slicing playerLevels into locations and for
    /// capping the level index.
    /// </summary>
    public const int countLevelsInLocation = 10;

    BattleOptions[] GetAllBattleOptionsInLocation(TypeLocation typeLocation)
    {
        int typeLocationInt = (int)typeLocation;
        // Location 2 starts at index 20, giving levels 20 to 29.
        int currentStartIndex = typeLocationInt * countLevelsInLocation;

        int[] outsideIndexes = Enumerable.Range(currentStartIndex, countLevelsInLocation).ToArray();
        return SelectBattleOptions(outsideIndexes);
    }

    BattleOptions[] GetAllBattleOptionsBeforeLocation(TypeLocation typeLocation)
    {

        int typeLocationInt = (int)typeLocation;
        if (typeLocationInt > 0)
        {
            // Location 2 gives indexes 0 to 19, and location 0 gives an empty array.
            int[] outsideIndexes = Enumerable.Range(0, countLevelsInLocation * typeLocationInt).ToArray();
            return SelectBattleOptions(outsideIndexes);
        }
        return new BattleOptions[0];
    }

    internal void AddResultCompletedLevel(int countStars)
    {
        userSavesManeger.playerProgress.AddResultCompletedLevel(countStars);
    }

    BattleOptions[] SelectBattleOptions(int[] indexes)
    {
        var resultArray = new BattleOptions[indexes.Count()];
        for (int i = 0; i < resultArray.Length; i++)
        {
            // playerLevels needs at least (location + 1) * 10 entries, or this throws.
            resultArray[i] = playerLevels[indexes[i]].balanceOfBattle;
        }
        return resultArray;
    }

    TypeBehaviourGnomes[] GetUsedGnomesOnLocation(TypeLocation typeLocation)
    {
        var battleOptions = GetAllBattleOptionsInLocation(typeLocation);
        var resultArray = battleOptions.SelectMany(a => a.GetAllUsedGnomes()).ToArray();
        resultArray = resultArray.Distinct().ToArray();
        return resultArray;
    }

    TypeBehaviourGnomes[] GetUsedGnomesBeforeLocation(TypeLocation typeLocation)
    {
        var battleOptions = GetAllBattleOptionsBeforeLocation(typeLocation);
        var resultArray = battleOptions.SelectMany(a => a.GetAllUsedGnomes()).ToArray();
        resultArray = resultArray.Distinct().ToArray();
        return resultArray;
    }


    /// <summary>
    /// An explicit NewGnomes list on the location wins. Otherwise the result is the gnomes used in
    /// this location's ten levels that never appear in any earlier level: if earlier levels use A
    /// and B and this location uses B and C, the result is C.
    /// </summary>
    public TypeBehaviourGnomes[] GetUnknowGnomes(TypeLocation typeLocation)
    {
        var newGnomes = GetLocationByType(typeLocation).NewGnomes;
        if (newGnomes.Length > 0)
            return newGnomes;

        var currentUsedGnomeBeforeLocation = GetUsedGnomesBeforeLocation(typeLocation);
        var currentUsedGnomeOnLocationAll = GetUsedGnomesOnLocation(typeLocation);
        return currentUsedGnomeOnLocationAll.Where(a => currentUsedGnomeBeforeLocation.Contains(a) == false).ToArray();
    }



    public int GetCurrentIndexLevelPlayer()
    {
        int indexLocation = LevelLoader.indexSelectedLocation;
        return GetClampedLevelPlayerByLocation(indexLocation);
    }

    /// <summary>
    /// LevelPlayer is treated as one-based, capped at the last level of the location, then shifted
    /// to zero-based. For location 0, level 14 becomes 10 and then index 9, while level 3 gives
    /// index 2.
    /// </summary>
    public int GetClampedLevelPlayerByLocation(int indexLocation)
    {

        int currentLevelPlayer = userSavesManeger.playerProgress.LevelPlayer;
        int maxLevelPlayer = (indexLocation + 1) * countLevelsInLocation;
        int clampedLevelplayer = currentLevelPlayer >= maxLevelPlayer ? maxLevelPlayer : currentLevelPlayer;
        return clampedLevelplayer - 1;
    }

    /// <summary>
    /// The experience thresholds of every level are handed to the progress before adding, so it can
    /// tell whether more experience is allowed. When it is not, the experience is dropped with a
    /// log.
    /// </summary>
    public void SetExperience(int exp)
    {
        var expList = playerLevels.Select(a => a.ExperienceMax).ToArray();
        userSavesManeger.playerProgress.SetLevelToExperienceMax(expList);
        if (userSavesManeger.playerProgress.isCanAddExperience)
        {
            userSavesManeger.playerProgress.SetExperience(exp);
        }
        else
        {
            Debug.Log("игрок не может больше получать опыт");
        }
    }

    /// <summary>
    /// Passes the previous and current location progress to the award of the location derived from
    /// the player's level. It is skipped once the player can no longer gain experience.
    /// </summary>
    public void DetectEventGiveAward()
    {
        if (userSavesManeger.playerProgress.isCanAddExperience)
        {
            float previousProgress = userSavesManeger.playerProgress.PreviousProgressLocation;
            float progress = userSavesManeger.playerProgress.ProgressLocation;
            currentAwardOfLocation.DetectEventGiveAward(previousProgress, progress);
        }
    }



    [ContextMenu("Save")]
    public void Save() => userSavesManeger.Save();

    [ContextMenu("Load")]
    public void TryLoad() => userSavesManeger.TryLoad();

    [ContextMenu("RevertToDefautValues")]
    public void RevertToDefautValues() => userSavesManeger.RevertToDefautValues();

    [ContextMenu("RevertToDefautValues")]
    public void ResetSaves() => userSavesManeger.ResetSaves();
}
