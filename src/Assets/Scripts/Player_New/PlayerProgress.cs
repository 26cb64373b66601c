/*
 * Keeps the player's saved state: consumables, owned mechanisms, tutorial, comic and story flags,
 * location states, boss kills, per-location level results, and level with experience. Experience
 * flows from AddExperience into SetExperience and then into the ProgressExperience and LevelPlayer
 * setters. Those setters record previous values and raise OnExperienceWasChanged. ProgressLocation
 * and PreviousProgressLocation derive a location bar from these values. SetLevelToExperienceMax
 * must run before experience is added, otherwise progress is pinned at 1. Unlocking goes from
 * SaveFactKillBoss or OpenLockLocation into TryOpenLocation, which needs the previous location's
 * boss killed.
 */
using UnityEngine;
using System;
using System.Linq;


/// <summary>
/// Этот класс должен содержать информацию об имеющихся у игрока механизмах(взрыв, двигаемые)
/// </summary>
[Serializable]
public class PlayerProgress
{
    #region event
    /// <summary>
    /// Событие произошло изменение прогресса опыта игрока
    /// </summary>
    public event Action<float, float> OnExperienceWasChanged;

    /// <summary>
    /// Событие произошло открытие новой локации
    /// </summary>
    public event Action<TypeLocation> OnOpenNewLocation;

    /// <summary>
    /// Произошло изменение состояния локации
    /// </summary>
    public event Action<TypeLocation, TypeStateLocation> OnLocationStateChanged;

    /// <summary>
    /// Событие произошло изменение языка
    /// </summary>
    public event Action<SystemLanguage> OnChangeLanguage;
    #endregion

    #region defaults
    private const int countDetailsDefaut = 0;
    #endregion

    #region public vars
    /// <summary>
    /// Хранит информацию о последней запускаемой локации - ее вид
    /// </summary>
    [HideInInspector]
    public TypeLocation typeLastPlayningLocation;

    /// <summary>
    /// Необзодимы чтобы высчитывать прирост прогресса. Для логики
    /// </summary>
    [HideInInspector]
    public float previousProgressExperience;

    [HideInInspector]
    public MechanismOfPlayerInfo[] mechanismsInstanceInScene = new MechanismOfPlayerInfo[] { };

    /// <summary>
    /// коэффициент сложности игры, например если равно 2, то игра становится в два раза сложней
    /// </summary>
    [Tooltip("Модификатор сложности игры, если равно 1, то сложность не изменяется, если 2 сложность возрастает вдвое")]
    public float complexity = 1;
    /// <summary>
    /// Share of the current level's experience cap already earned, as SetExperience computes it, or
    /// 1 when capped. It is written only through the ProgressExperience setter.
    /// </summary>
    private float progressExperience;

    /// <summary>
    /// Overwritten by both the LevelPlayer setter and the ProgressExperience setter, and copied
    /// from the current level by Init.
    /// </summary>
    [HideInInspector]
    public int previousLevelPlayer;

    /// <summary>
    /// Experience within the current level only: SetExperience subtracts the cap when the level
    /// rises.
    /// </summary>
    [Tooltip("Текущий опыт игрока на уровне")]
    public int experience;

    /// <summary>
    /// Source list that UpgradeFormatData turns into MechanisCraft entries.
    /// </summary>
    public TypeBehaviourMechanism[] avilableMechanism;

    /// <summary>
    /// Looked up by type with the first match winning, in CheackExistMechanism, GetUpgradeMechanism
    /// and SetUpgradeMechanism.
    /// </summary>
    public MechanisCraft[] mechanisms;
    /// <summary>
    /// Количество доступных слотов для выбора механизмов.
    /// Если полагаться на длину массива avilableMechanism то кол-во доступных слотов будет всегда одинаково
    /// </summary>
    public int countSlotsForSelectionMechanisms;

    [Header("Расходники")]
    public int countCandys;
    public int countEnergy;
    public int countSpin;

    /// <summary>
    /// Хранит результаты последних 10 уровней - для статистики и расчета комплексности игры
    /// </summary>
    public int[] countStarsResults = new int[0];

    public int countDetails;


    [Header("Прочее")]
    public int indexStepBasicTutorial;

    public int lastComicsShowen;

    public SystemLanguage language;

    /// <summary>
    /// Обозначает была ли совершена покупка хотя бы один раз
    /// </summary>
    [Tooltip("Обозначает была ли совершена покупка хотя бы один раз")]
    public bool someItemWasPurchased;
    #endregion

    #region private vars
    /// <summary>
    /// Window size for countStarsResults; the oldest entry is dropped beyond it.
    /// </summary>
    private const byte maxCountSavedStarsResults = 10;
    [Header("Развитие игрока")]
    [SerializeField]
    private int levelPlayer = 1;
    private const int minCountStars = 0;
    /// <summary>
    /// Divisor for the star average. Stored results are stars plus one, so 0 to 3 stars become 1 to
    /// 4, and average/4 stays within 0.25 to 1.
    /// </summary>
    private const int maxCountStars = 4;
    /// <summary>
    /// Key is the player level starting at 1, and value is the experience that completes that
    /// level. It stays empty until SetLevelToExperienceMax runs.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> dictLevelToExperienceMax = new System.Collections.Generic.Dictionary<int, int>();

    /// <summary>
    /// Хранит состояния локаций - открытая, закрытая (еще не пройден предыдущий уровень) или заблокированная
    /// </summary>
    public TypeStateLocation[] locationStates = new TypeStateLocation[] { TypeStateLocation.Opened,
        TypeStateLocation.Closed,
        TypeStateLocation.Locked,
        TypeStateLocation.Locked,
        TypeStateLocation.Locked,
        TypeStateLocation.Locked,
        TypeStateLocation.Locked,
    };

    /// <summary>
    /// Sized from LevelLoader.dictCountBattleLevels at construction, so that dictionary must hold
    /// all three locations before any PlayerProgress is created. The elements stay null until
    /// InitDefautValueEndSave fills them.
    /// </summary>
    LevelResultInfo[] levelsResultInfo_PentHouse = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.PentHouse]];
    LevelResultInfo[] levelsResultInfo_Forest = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.Forest]];
    LevelResultInfo[] levelsResultInfo_IceCanvas = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.IceCanvas]];

    /// <summary>
    /// Хранит id выполненных tutorial-ов
    /// </summary>
    public int[] idsCompleteTutorial = new int[0];

    /// <summary>
    /// Хранит id показанных комиксов
    /// </summary>
    public int[] comicsShowFactsIds = new int[0];

    /// <summary>
    /// Факты убийства босса на локации
    /// </summary>
    public bool[] bossCompleted = new bool[6];

    /// <summary>
    /// Идентификаторы показанных диалогов истории/сюжета
    /// </summary>
    public byte[] idsShownStoryDialogs = new byte[0];

    #endregion
    #region public methods
    public PlayerProgress CopyMe()
    {
        // MemberwiseClone is shallow. Arrays other than locationStates and comicsShowFactsIds stay
        // shared, so in-place edits such as bossCompleted[i] = true or a mechanism's upgrade show
        // up in both objects.
        PlayerProgress progress = (PlayerProgress)this.MemberwiseClone();
        TypeStateLocation[] locationStates = new TypeStateLocation[progress.locationStates.Length];
        for (int i = 0; i < locationStates.Length; i++)
        {
            locationStates[i] = progress.locationStates[i];
        }
        progress.locationStates = locationStates;
        // The copy starts with no shown comics, unlike the original.
        progress.comicsShowFactsIds = new int[0];
        return progress;
    }

    /// <summary>
    /// Обнуляет счетчики до базовых значений - настроек, вызывать в том случае если игра запускается первый раз
    /// </summary>
    public void InitDefautValueEndSave()
    {
        // Each result array is reallocated and filled with new LevelResultInfo objects, so the
        // getters below return no null elements after this call.
        levelsResultInfo_PentHouse = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.PentHouse]];
        for (int i = 0; i < LevelLoader.dictCountBattleLevels[TypeLocation.PentHouse]; i++)
        {
            levelsResultInfo_PentHouse[i] = new LevelResultInfo();
        }

        levelsResultInfo_Forest = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.Forest]];
        for (int i = 0; i < LevelLoader.dictCountBattleLevels[TypeLocation.Forest]; i++)
        {
            levelsResultInfo_Forest[i] = new LevelResultInfo();
        }

        levelsResultInfo_IceCanvas = new LevelResultInfo[LevelLoader.dictCountBattleLevels[TypeLocation.IceCanvas]];
        for (int i = 0; i < LevelLoader.dictCountBattleLevels[TypeLocation.IceCanvas]; i++)
        {
            levelsResultInfo_IceCanvas[i] = new LevelResultInfo();
        }

        // Level, experience, location states, boss kills and tutorial, comic and story flags are
        // not reset here.
        mechanismsInstanceInScene = new MechanismOfPlayerInfo[] { };

        avilableMechanism = new TypeBehaviourMechanism[] { };
        mechanisms = new MechanisCraft[] { };

        countDetails = countDetailsDefaut;
        countCandys = 10;
        countEnergy = 10;
        countSpin = 10;

        complexity = 1;

        language = SystemLanguage.Russian;
    }


    public LevelResultInfo[] currentLevelsResultInfo
    {
        get
        {
            // A location without its own result array falls back to the PentHouse array in
            // GetLevelResultInfoByTypeLocation.
            return GetLevelResultInfoByTypeLocation(typeLastPlayningLocation);
        }
    }

    public LevelResultInfo[] NextLevelsResultInfo
    {
        get
        {
            return GetLevelResultInfoByTypeLocation(NextLocationType);
        }
    }

    public void Init()
    {
        // Makes the previous values equal the current ones, so PreviousProgressLocation matches
        // ProgressLocation until experience changes.
        previousProgressExperience = ProgressExperience;
        previousLevelPlayer = LevelPlayer;
    }

    /// <summary>
    /// Добавляет в счет результатов уровня последнего пройденного, результат его прохождения
    /// </summary>
    /// <param name="countStars"></param>
    public void AddResultCompletedLevel(int countStars)
    {
        // Stored as stars plus one, so a zero-star result still counts as 1 in the average.
        countStars++;
        var list = new System.Collections.Generic.List<int>();
        list.AddRange(countStarsResults);
        list.Add(countStars);
        // Adding an eleventh result drops the oldest one.
        if (list.Count > maxCountSavedStarsResults)
        {
            list.RemoveAt(0);
        }
        countStarsResults = list.ToArray();
        if (countStarsResults.Length == 0)
        {
            complexity = Mathf.Lerp(0.8f, 1, 0.5f);
        }
        else
        {
            // Example: results {4,4,2} average 3.33, and 3.33/4 is 0.83, so complexity is 0.8 +
            // 0.2*0.83, about 0.97. All results of 1 give 0.85.
            float average = countStarsResults.Select(a => (float)a).Average();
            float averageT = average / maxCountStars;
            complexity = Mathf.Lerp(0.8f, 1, averageT);
        }
    }

    public bool isCanAddExperience
    {
        // At level 60 and above, SetExperience holds experience at the cap, and location progress
        // reads 1.
        get { return LevelPlayer < 60; }

    }

    public int Experience
    {
        get { return experience; }
    }

    /// <summary>
    /// Увеличить экспу игрока на указанную величину
    /// </summary>
    /// <param name="count"></param>
    public void AddExperience(int count)
    {
        // The count is not range-checked, so a negative value lowers experience.
        int expOld = Experience;
        int expNew = count + expOld;
        SetExperience(expNew);
    }

    public void SetExperience(int value)
    {
        // With no cap for the current level, for example before SetLevelToExperienceMax,
        // experience is left unchanged and only progress is set to 1.
        if (dictLevelToExperienceMax.ContainsKey(LevelPlayer))
        {
            var expMaxCurrent = dictLevelToExperienceMax[LevelPlayer];
            int expNewCount = value;
            experience = value;
            // A call raises the level by at most one. With caps 100 and 150, setting 300 at level
            // 1 gives experience 200, progress 200/150 = 1.33, and level 2.
            if (expNewCount >= expMaxCurrent)
            {
                if (isCanAddExperience)
                {
                    int levelPlayerNext = LevelPlayer + 1;
                    // With no cap defined for the next level, the level stays and experience keeps
                    // the full value while progress shows 1.
                    if (dictLevelToExperienceMax.ContainsKey(levelPlayerNext))
                    {
                        experience = expNewCount - expMaxCurrent;
                        expNewCount = experience;
                        int expMaxNext = dictLevelToExperienceMax[levelPlayerNext];
                        // Progress is set before the level rises, so OnExperienceWasChanged
                        // handlers still see the old LevelPlayer.
                        ProgressExperience = (float)(expNewCount) / (float)expMaxNext;
                        LevelPlayer++;
                    }
                    else
                    {
                        ProgressExperience = 1;
                    }
                }
                else
                {
                    // Past the level limit, experience is clamped to the current cap.
                    experience = expMaxCurrent;
                    ProgressExperience = 1;
                }
            }
            else
            {
                // Example: 40 of a 100 cap gives 0.4.
                ProgressExperience = (float)(expNewCount) / (float)expMaxCurrent;
            }
        }
        else
        {
            ProgressExperience = 1;
        }
    }

    public void UpgradeFormatData(int previewVersion, int currentVersion)
    {
        // Only the change from version -1 to version 1 rebuilds mechanisms from avilableMechanism;
        // every other pair of versions does nothing.
        if (previewVersion == -1 && currentVersion == 1)
        {
            mechanisms =
                            avilableMechanism.Select(a => new MechanisCraft(a)).ToArray();
        }
    }
    #endregion
    #region private methods
    public float ProgressExperience
    {
        get { return progressExperience; }
        set
        {
            // The previous value is recorded even when the value is unchanged, so setting 0.4
            // twice leaves both at 0.4 and raises no event.
            previousProgressExperience = progressExperience;
            progressExperience = value;
            if (progressExperience != previousProgressExperience)
            {
                // previousLevelPlayer is reset to the current level here, before handlers receive
                // the old and new progress.
                previousLevelPlayer = LevelPlayer;
                if (OnExperienceWasChanged != null)
                    OnExperienceWasChanged(previousProgressExperience, value);
            }
        }
    }

    /// <summary>
    /// Развитие игрока - уровень(каждый новый уровень некоторое количество нужного опыта)
    /// </summary>
    public int LevelPlayer
    {
        get
        {
            return levelPlayer;
        }
        set
        {
            // Recorded on every set, even when the level does not change.
            previousLevelPlayer = levelPlayer;
            if (levelPlayer != value)
            {
                TryOpenLocationByLevelPlayer(value);
                levelPlayer = value;
            }
        }
    }

    public int GetIndexLocationFromLevelPlayer()
    {
        // Levels 1 to 10 map to index 0 and 11 to 20 to index 1. For example, level 25 gives 24/10
        // = 2.4, truncated to 2.
        int level = LevelPlayer - 1;
        return (int)(level / 10.0f);
    }

    public void SetLevelToExperienceMax(int[] experienceMaxArray)
    {
        // The table is replaced entirely; array slot i becomes level i+1, so {100,150} sets level
        // 1 to 100 and level 2 to 150.
        dictLevelToExperienceMax = new System.Collections.Generic.Dictionary<int, int>();
        for (int i = 0; i < experienceMaxArray.Length; i++)
        {
            dictLevelToExperienceMax.Add(i + 1, experienceMaxArray[i]);
        }
    }

    public bool CheackExistMechanism(TypeBehaviourMechanism type)
    {
        bool exist = mechanisms.Any(a => a.type == type);
        return exist;
    }

    public byte GetUpgradeMechanism(TypeBehaviourMechanism type)
    {
        var mechanism = mechanisms.FirstOrDefault(a => a.type == type);
        // A mechanism the player does not own reports upgrade 0.
        var upgrade = mechanism == null ? (byte)0 : mechanism.upgrade;
        return upgrade;
    }

    internal void SetUpgradeMechanism(TypeBehaviourMechanism type, byte upgrade)
    {
        var mechanism = mechanisms.FirstOrDefault(a => a.type == type);
        // Only owned mechanisms can be upgraded; otherwise an error is logged and nothing changes.
        if (mechanism != null)
            mechanism.upgrade = upgrade;
        else
            Debug.LogError("Механизм еще не куплен, но его пытаются улучшить");
    }

    public void OpenLockLocation(TypeLocation type)
    {
        // The enum value is used directly as an index, so it must be below locationStates.Length,
        // which is seven by default.
        var indexLocation = (int)type;
        // The location becomes Closed whatever its state, even Opened. The state event fires
        // before TryOpenLocation may open it.
        locationStates[indexLocation] = TypeStateLocation.Closed;
        if (OnLocationStateChanged != null)
            OnLocationStateChanged(type, locationStates[indexLocation]);
        TryOpenLocation((int)type);
    }

    public TypeStateLocation GetLocationState(TypeLocation type)
    {
        int index = (int)type;
        return locationStates[index];
    }

    /// <summary>
    /// Попытаться открыть следующую локацию, после завершения босса
    /// </summary>
    private void TryOpenNextLocation()
    {
        // The location opened is the one after LevelLoader.indexSelectedLocation, not one derived
        // from the boss. The index is clamped to the last location, so selecting the last one
        // retries that same location.
        int indexSelectedLocation = LevelLoader.indexSelectedLocation;
        int indexNextLocation = Mathf.Clamp(indexSelectedLocation + 1, 0, locationStates.Length - 1);
        TryOpenLocation(indexNextLocation);
    }

    /// <summary>
    /// Попытаться открыть локацию с указанным индексом
    /// </summary>
    private void TryOpenLocation(int indexLocation)
    {
        var currLocationName = ((TypeLocation)indexLocation).ToString();
        int indexPreviousLocation = indexLocation - 1;
        var previousLocationName = ((TypeLocation)indexPreviousLocation).ToString();
        // Opening needs the previous location's boss to be killed. A Locked location stays locked,
        // an Opened one is left alone, and only Closed moves to Opened and raises
        // OnOpenNewLocation.
        if (bossCompleted[indexPreviousLocation])
        {
            if (locationStates[indexLocation] == TypeStateLocation.Locked)
            {
                Debug.Log("Локация (" + currLocationName + ") заблокирована ее невозможно открыть");
            }
            else
            {
                if (locationStates[indexLocation] == TypeStateLocation.Opened)
                {
                    Debug.Log("Локация уже открыта (" + currLocationName + ")");
                }
                else
                { 
                    Debug.Log("Локация (" + currLocationName + ")успешно была открыта");
                    locationStates[indexLocation] = TypeStateLocation.Opened;
                    if (OnOpenNewLocation != null)
                        OnOpenNewLocation((TypeLocation)indexLocation);
                }
            }

            return;
        }
        else
        {
            Debug.Log("На локации (" + previousLocationName + ") не пройден босс, поэтому локацию " + currLocationName + " невозможно открыть");
        }
    }

    void TryOpenLocationByLevelPlayer(int levelPlayer)
    {

    }

    /// <summary>
    /// Прогресс до нового объекта
    /// Актуальный на текущий момент
    /// </summary>
    public float ProgressLocation
    {
        get
        {
            // Uses the current progress and level; PreviousProgressLocation uses the recorded
            // previous ones.
            return GetProgressLocationByExp(ProgressExperience, LevelPlayer);
        }
    }

    /// <summary>
    /// Прогресс до нового объекта
    /// предыдущий от текущего
    /// </summary>
    public float PreviousProgressLocation
    {
        get
        {
            return GetProgressLocationByExp(previousProgressExperience, previousLevelPlayer);

        }
    }

    private float GetProgressLocationByExp(float expProgress, int level)
    {
        // Each block of ten levels fills the bar once. At level 13 with progress 0.5, the result
        // is 3/10 + 0.1*0.5 = 0.35. At level 10, 10 % 10 is 0, so only 0.1*progress remains.
        var progressKoef = level % 10.0f;
        var progressExpKoef = 0.1f;
        // This checks the current LevelPlayer, not the level argument, so the previous bar also
        // reads 1 once the current level reaches 60.
        if (isCanAddExperience)
            return (progressKoef / 10.0f) + (progressExpKoef) * (expProgress);
        else
            return 1;
    }

    public int GetCountDetails()
    {
        return countDetails;
    }

    public void SetCountDetails(int value)
    {
        countDetails = value;
    }

    public LevelResultInfo[] GetLevelResultInfoByTypeLocation(TypeLocation type)
    {
        // Only these three locations have result arrays; any other value returns the PentHouse
        // array.
        switch (type)
        {
            case TypeLocation.PentHouse:
                return levelsResultInfo_PentHouse;
            case TypeLocation.Forest:
                return levelsResultInfo_Forest;
            case TypeLocation.IceCanvas:
                return levelsResultInfo_IceCanvas;
            default:
                return levelsResultInfo_PentHouse;
        }
    }

    /// <summary>
    /// Тип следующей локации - устанавливает на основании типа предыдущего запуска
    /// </summary>
    TypeLocation NextLocationType
    {
        get
        {
            // The enum value plus one is cast without a range check; an undefined value lands in
            // the switch default.
            return (TypeLocation)((int)typeLastPlayningLocation + 1);
        }
    }
    #endregion

    /// <summary>
    /// Факт - не выполнен еще туториал
    /// </summary>
    /// <param name="countStepsTutorial"></param>
    /// <returns></returns>
    public bool CheckFactNotCompleteBasicTutorial(int countStepsTutorial)
    {
        // The basic tutorial counts as unfinished while the step index is below the given step
        // count.
        var check = indexStepBasicTutorial < countStepsTutorial;
        return check;
    }

    public int GetIndexBasicTutorial()
    {
        return indexStepBasicTutorial;
    }

    public void SetFactCompleteBasicTutorial()
    {
        // Each call advances the basic tutorial by exactly one step.
        indexStepBasicTutorial++;
    }

    public void SetFactCompleteTutorial(int id)
    {
        // The id is appended without a duplicate check; CheckFactCompleteTutorial still works with
        // repeated ids.
        var list = new System.Collections.Generic.List<int>();
        list.AddRange(idsCompleteTutorial);
        list.Add(id);
        idsCompleteTutorial = list.ToArray();
    }

    public bool CheckFactCompleteTutorial(int id)
    {
        return idsCompleteTutorial.Contains(id);
    }

    public void SetFactShowComics(int id)
    {
        var list = comicsShowFactsIds.ToList();
        // A repeated id is rejected with a warning, and lastComicsShowen changes only for new ids.
        if (!list.Contains(id))
        {
            lastComicsShowen = id;
            list.Add(id);
        }
        else
        {
            Debug.LogWarning("Попытка добавить уже существующий факт демонстрации комикса");
        }

        comicsShowFactsIds = list.ToArray();
    }

    public bool CheckShowFactComics(int id)
    {
        var check = comicsShowFactsIds.Contains(id);
        return check;
    }

    public void SaveFactKillBoss(TypeBehaviourBoss type)
    {
        // The boss type's enum value indexes bossCompleted, which has six entries.
        var indexLocation = (int)type;
        bossCompleted[indexLocation] = true;
        TryOpenNextLocation();
    }

    public bool CheckBossCompleted(int indexLocation)
    {
        return bossCompleted[indexLocation];
    }

    /// <summary>
    /// Факт - готов к выдаче босса на определенной локации, т.е. если открыта локация и игрок достиг определенного уровня; если закрыта последняя открытая локация, игрок достиг следующей, не был пройден предыдущий босс
    /// </summary>
    /// <param name="indexLoc"></param>
    /// <returns></returns>
    public bool CheckReadyGiveBossOfLocation(int indexLoc)
    {
        // Example: indexLoc 0 needs level 10 and indexLoc 2 needs level 30.
        var unlockLevelBoss = (indexLoc + 1) * 10;
        bool reachNewUnlockLevel = LevelPlayer >= unlockLevelBoss;
        int indexLastLocation = locationStates.Length - 1;
        int indexNextLocation = Mathf.Clamp(indexLoc + 1, 0, indexLastLocation);
        // After clamping with seven states, both indexLoc 5 and 6 count as the last location, so
        // the next-location check is bypassed for them.
        bool isLastLocation = indexNextLocation == indexLastLocation;
        var nextLocationLock = locationStates[indexNextLocation] != TypeStateLocation.Opened;

        // The boss is ready once its unlock level is reached and it has not been killed, provided
        // the next location is not yet Opened or this counts as the last location.
        bool readyGiveBoss = (nextLocationLock && reachNewUnlockLevel && (!bossCompleted[indexLoc])) || ((reachNewUnlockLevel) && (!bossCompleted[indexLoc]) && isLastLocation);
        return readyGiveBoss;
    }

    public void SetLanguage(SystemLanguage lang)
    {
        // Setting the current language again raises no event.
        if (lang != language)
        {
            language = lang;
            if(OnChangeLanguage!=null)
                OnChangeLanguage(language);
        }
    }

    public System.Collections.Generic.Dictionary<string, object> GetAnaliticsData()
    {
        // Keys are level, experience, candy and details, with values boxed as object.
        var analytics = new System.Collections.Generic.Dictionary<string, object>();
        analytics.Add("level", LevelPlayer);
        analytics.Add("experience", Experience);
        analytics.Add("candy", countCandys);
        analytics.Add("details", countDetails);
        return analytics;
    }

    public bool CheackFactShownStoryDialog(byte id)
    {
        var check = idsShownStoryDialogs.Contains(id);
        return check;
    }

    public void SetFactShowStoryDialog(byte id)
    {
        // Appended without a duplicate check, unlike SetFactShowComics.
        var list = new System.Collections.Generic.List<byte>();
        list.AddRange(idsShownStoryDialogs);
        list.Add(id);
        idsShownStoryDialogs = list.ToArray();
    }
}
