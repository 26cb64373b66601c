/*
 * Static facade over one scene component whose serialized BalanceOptions holds balance settings
 * and, through its save manager, the PlayerProgress record. Callers read and write currencies,
 * experience, tutorials, mechanisms and level results through static members. Many writers store
 * into PlayerProgress and call SaveUserData at once, and the currency setters then raise a static
 * change event. Awake has to run before other static use, because it binds the singleton, loads
 * saves, relays location events and initialises the options. Experience can be granted gradually
 * by coroutines started on the singleton, and changing the current level's completion state
 * re-derives which level in the location is Active.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

using Torvalio.RegistrGameObjects;

public class GameDataManager : MonoBehaviour
{
    #region SingleTone
    /// <summary>
    /// Assigned in Awake or by the editor test commands; when still null, the getter falls back to
    /// a scene search. With no instance in the scene every static member that dereferences it
    /// throws.
    /// </summary>
    private static GameDataManager singleTone;
    public static GameDataManager SingleTone
    {
        get
        {
            if (singleTone == null)
                singleTone = FindObjectOfType<GameDataManager>();

            return singleTone;
        }
        set { singleTone = value; }
    }
    #endregion

    /// <summary>
    /// Assigned in the Inspector; every static member ultimately reads balance data and the
    /// player's saved progress through this object.
    /// </summary>
    [SerializeField] BalanceOptions dataOfPlayer;


    /// <summary>
    /// Resolved anew on each access rather than cached, so it always reflects the playerProgress
    /// object the save manager holds at that moment.
    /// </summary>
    static PlayerProgress CurrentDataOfPlayer { get { return GetPlayerProgress(); } }

    #region Static Methods

    /// <summary>
    /// Asks the balance options whether the location currently selected in LevelLoader is ready to
    /// give its boss.
    /// </summary>
    public static bool isBosssLevel
    { get { return GetBalanceOptions().CheckReadyGiveBossOfLocation(LevelLoader.indexSelectedLocation); } }

    public static bool CheckBossCompleted(int indexLocation)
    { return CurrentDataOfPlayer.CheckBossCompleted(indexLocation); }

    public static void SetFactCompleteBasicTutorial()
    {
        SingleTone.dataOfPlayer.SetFactCompleteBasicTutorial();
        SaveUserData();
    }
    public static bool CheckFactNotCompleteBasicTutorial()
    { return SingleTone.dataOfPlayer.CheckFactNotCompleteBasicTutorial(); }

    /// <summary>
    /// True only while the basic tutorial index is 0.
    /// </summary>
    public static bool CheckJellyBaseTutorLevel()
    {
        return GetIndexBasicTutorial() == 0;
    }

    /// <summary>
    /// True when some mechanism is unlocked, not yet owned and costs no more than the current
    /// candies; for example 50 candies and an unlocked, unowned mechanism costing 40 gives true.
    /// The owned list is rebuilt for each mechanism tested.
    /// </summary>
    internal static bool CheackAnyMechanismAvailableForPurchase()
    {
        int countCandies = GetPlayerProgress().countCandys;
        BalanceMechanism[] battleOptionsMechanisms = GetBattleOptions().mechanismsOptions.mechanisms;
        return battleOptionsMechanisms.Any(a => a.CostCandys <= countCandies && !a.locked && !GetAvilableMechanism().Contains(a.typeMechanism));
    }

    /// <summary>
    /// Counts only owned, unlocked mechanisms whose upgrade cost fits the candies and whose stored
    /// upgrade level is still 0, so a mechanism upgraded once is never reported again.
    /// </summary>
    internal static bool CheackAnyMechanismAvailableForUpgrade()
    {
        int countCandies = GetPlayerProgress().countCandys;
        BalanceMechanism[] battleOptionsMechanisms = GetBattleOptions().mechanismsOptions.mechanisms;
        return battleOptionsMechanisms.Any(a => a.costCandysUpgrade <= countCandies && !a.locked && GetAvilableMechanism().Contains(a.typeMechanism) && GetPlayerProgress().GetUpgradeMechanism(a.typeMechanism) == 0);
    }

    public static int GetIndexBasicTutorial()
    {        
        return CurrentDataOfPlayer.GetIndexBasicTutorial();
    }

    public static void SetFactCompleteTutorial(int id)
    {
        CurrentDataOfPlayer.SetFactCompleteTutorial(id);
        SaveUserData();
    }
    public static bool CheckFactCompleteTutorial(int id)
    { return CurrentDataOfPlayer.CheckFactCompleteTutorial(id); }

    #region Reset
    /// <summary>
    /// Both reset helpers only delegate to BalanceOptions; nothing here saves or raises change
    /// events afterwards.
    /// </summary>
    internal static void ResetPlayerProgress()
    {
        GetBalanceOptions().RevertToDefautValues();
    }

    internal static void ResetSaves()
    {
        GetBalanceOptions().ResetSaves();
    }
    #endregion

    #region Option
    public static BalanceOptions GetBalanceOptions()
    {
        return SingleTone.dataOfPlayer;
    }

    /// <summary>
    /// The chain goes through the singleton, so it needs the scene component present.
    /// </summary>
    public static PlayerProgress GetPlayerProgress()
    {
        return GetBalanceOptions().userSavesManeger.playerProgress;
    }
    #endregion

    #region CountCandys
    public static int CountCandys
    {
        get { return CurrentDataOfPlayer.countCandys; }
        // Writes only when the value differs; then it saves and notifies with the new value, e.g.
        // going from 30 to 40 saves and raises OnChangeCountCandys(40). No clamping happens here,
        // so a negative value is stored as given. Energy and spin follow the same pattern.
        set
        {
            if (CurrentDataOfPlayer.countCandys != value)
            {
                CurrentDataOfPlayer.countCandys = value;
                SaveUserData();
                if (OnChangeCountCandys != null)
                    OnChangeCountCandys(value);
            }
        }
    }
    #endregion

    #region CountEnergy
    public static int CountEnergy
    {
        get { return CurrentDataOfPlayer.countEnergy; }
        set
        {
            if (CurrentDataOfPlayer.countEnergy != value)
            {
                CurrentDataOfPlayer.countEnergy = value;
                SaveUserData();
                if (OnChangeCountEnergy != null)
                    OnChangeCountEnergy(value);
            }
        }
    }
    #endregion

    #region CountSpin
    public static int CountSpin
    {
        get { return CurrentDataOfPlayer.countSpin; }
        set
        {
            if (CurrentDataOfPlayer.countSpin != value)
            {
                CurrentDataOfPlayer.countSpin = value;
                SaveUserData();
                if (OnChangeCountSpin != null)
                    OnChangeCountSpin(value);
            }
        }
    }
    #endregion

    #region Mechanism
    /// <summary>
    /// Copies the array into a list, appends a new entry at upgrade 0 and stores a fresh array. No
    /// duplicate check is made, so adding an owned type again leaves two entries.
    /// </summary>
    public static void AddAvilableMechanism(TypeBehaviourMechanism type)
    {
        List<MechanisCraft> currentMechanism = CurrentDataOfPlayer.mechanisms.ToList();
        currentMechanism.Add(new MechanisCraft(type));
        CurrentDataOfPlayer.mechanisms = currentMechanism.ToArray();
        SaveUserData();
    }

    /// <summary>
    /// Projects the stored entries to their types in stored order.
    /// </summary>
    public static TypeBehaviourMechanism[] GetAvilableMechanism()
    {
        return CurrentDataOfPlayer.mechanisms.Select(a => a.type).ToArray();
    }
    #endregion

    #region MechanismsInstanceInScene
    public static MechanismOfPlayerInfo[] MechanismsInstanceInScene
    {
        get { return new MechanismOfPlayerInfo[] { }; }
        // Stores the snapshot in player progress; WriteCacheMechanismInfoFromScene fills it and
        // saves.
        set { CurrentDataOfPlayer.mechanismsInstanceInScene = value; }
    }
    #endregion

    #region Details
    /// <summary>
    /// Indexes straight into the location's result array, so an index outside it throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static LevelResultInfo GetLevelResultInfo(TypeLocation typeLocation, int indexLevel)
    {
        return CurrentDataOfPlayer.GetLevelResultInfoByTypeLocation(typeLocation)[indexLevel];
    }
    #endregion

    #region Details
    public static int GetCountDetails()
    {
        return CurrentDataOfPlayer.GetCountDetails();
    }

    #region ReultGame
    internal static void AddResultCompletedLevel(int countStars)
    {
        // Delegates without saving here.
        GetBalanceOptions().AddResultCompletedLevel(countStars);
    }
    #endregion

    /// <summary>
    /// Adds to the stored total (a negative count subtracts), saves, then raises the event with the
    /// re-read total, e.g. 7 plus 3 stores 10 and sends 10.
    /// </summary>
    public static void AddCountDetail(int count)
    {
        CurrentDataOfPlayer.SetCountDetails(CurrentDataOfPlayer.GetCountDetails() + count);
        SaveUserData();
        if (OnChangeCountPartMechanism != null)
            OnChangeCountPartMechanism(GetCountDetails());
    }

    /// <summary>
    /// Acts on the entry at IndexLastPlayningLevel. The setter recalculates only when the value
    /// changes, and since recalculation moves the Active marker, the next read of
    /// IndexLastPlayningLevel may point at a different level.
    /// </summary>
    public static TypeCompleted TypeCompleteLevel
    {
        get { return CurrentLevelsResultInfo[IndexLastPlayningLevel].typeCompleted; }
        set
        {
            if (value != CurrentLevelsResultInfo[IndexLastPlayningLevel].typeCompleted)
            {
                CurrentLevelsResultInfo[IndexLastPlayningLevel].typeCompleted = value;
                RecalculateLevelsTypeCompleted();
            }
        }
    }

    public static int CountStars
    {
        get { return CurrentLevelsResultInfo[IndexLastPlayningLevel].countStars; }
        // Neither saves nor raises an event; callers such as TEstSaveResultLevel call SaveUserData
        // afterwards.
        set { CurrentLevelsResultInfo[IndexLastPlayningLevel].countStars = value; }
    }
    #endregion

    #region Experience
    public static int Experience
    {
        get { return CurrentDataOfPlayer.Experience; }
        // There is no equality check: each assignment stores, checks for awards to give, and
        // saves, in that order, and raises no change event.
        set
        {
            SingleTone.dataOfPlayer.SetExperience(value);
            SingleTone.dataOfPlayer.DetectEventGiveAward();
            SaveUserData();
        }
    }

    /// <summary>
    /// Static code cannot start a coroutine itself, so it runs on the singleton instance; the
    /// target is fixed now from the current experience.
    /// </summary>
    static void AddExperienceSmothing(int count, float time)
    {
        int targetValueExperience = CurrentDataOfPlayer.Experience + count;
        SingleTone.StartCoroutine(ProgrammSetExperience(targetValueExperience, time));
    }

    /// <summary>
    /// Spreads the difference over about time × 30 increments, applied once per frame, so real
    /// duration depends on the frame rate. Example: 300 experience over 2 seconds gives 60 steps of
    /// 5; 100 over 2 gives step 1 and takes 100 frames. A zero difference waits one frame, and a
    /// target below the current value leaves experience unchanged, because the loop never runs. It
    /// saves once at the end and then raises OnCompleteGiveExperience in every case.
    /// </summary>
    static IEnumerator ProgrammSetExperience(int value, float time)
    {
        int count = value - CurrentDataOfPlayer.Experience;
        if (count == 0)
            yield return null;
        else
        {
            float fps = time * 30;
            int step = (int)(count / fps);
            // Truncation can give 0 when there are more increments than experience, so the step is
            // raised to at least 1.
            step = (int)Mathf.Clamp(step, 1, float.PositiveInfinity);
            int expPassed = 0;

            while (expPassed < count)
            {
                yield return new WaitForEndOfFrame();
                // Clamping to what remains stops the last increment from overshooting: 10 with
                // step 3 applies 3, 3, 3, 1.
                step = Mathf.Clamp(step, 0, count - expPassed);
                SingleTone.dataOfPlayer.SetExperience(CurrentDataOfPlayer.Experience + step);
                // Award detection runs after each increment, so awards crossed midway are noticed
                // during the animation rather than only at the end.
                SingleTone.dataOfPlayer.DetectEventGiveAward();
                expPassed += step;
            }

            SaveUserData();
        }

        if (OnCompleteGiveExperience != null)
            OnCompleteGiveExperience();
    }
    #endregion

    #region ProgressExperience
    public static float ProgressExperience
    {
        get { return CurrentDataOfPlayer.ProgressExperience; }
    }
    #endregion

    #region ProgressLocation
    public static float ProgressLocation
    {
        get { return CurrentDataOfPlayer.ProgressLocation; }
    }

    /// <summary>
    /// Each location spans ten player levels. For location 1 with a clamped level of 14, 15 − 10 =
    /// 5 gives 0.5, and while progress is strictly between 0 and 1 the overall experience fraction
    /// divided by 10 is added (0.3 gives 0.53). At 0 or at 1 and above nothing is added; negative
    /// counts clamp to 0.
    /// </summary>
    public static float GetProgressLocation(int indexLocation)
    {
        int numPlayerLevel = GetBalanceOptions().GetClampedLevelPlayerByLocation(indexLocation) + 1;
        int numPlayerLevelAtLocation = numPlayerLevel - (indexLocation * 10);
        numPlayerLevelAtLocation = Mathf.Clamp(numPlayerLevelAtLocation, 0, 9999);
        float progress = numPlayerLevelAtLocation / 10f;
        float result = progress;
        if (progress < 1 && progress != 0)
        {
            float addProgress = ProgressExperience / 10f;
            result += addProgress;
        }
        return result;
    }
    #endregion

    #region LevelPlayer
    public static int LevelPlayer { get { return GetPlayerProgress().LevelPlayer; } }
    #endregion

    #region SelectionTypesMechanisms
    /// <summary>
    /// Kept only in memory for the lifetime of the static field; never saved, and starts empty.
    /// </summary>
    static TypeBehaviourMechanism[] selectionTypesMechanisms = new TypeBehaviourMechanism[] { };
    public static TypeBehaviourMechanism[] SelectionTypesMechanisms
    {
        get { return selectionTypesMechanisms; }
        set { selectionTypesMechanisms = value; }
    }
    #endregion

    #region CountSlotsForSelectionMechanisms
    public static int CountSlotsForSelectionMechanisms
    {
        get { return CurrentDataOfPlayer.countSlotsForSelectionMechanisms; }
        // Saves on every assignment, even when the value is unchanged.
        set
        {
            CurrentDataOfPlayer.countSlotsForSelectionMechanisms = value;
            SaveUserData();
        }
    }
    #endregion

    #region IsShowingStoryDialog
    public static bool CheackFactShownStoryDialog(byte id)
    {
        return GetPlayerProgress().CheackFactShownStoryDialog(id);
    }

    public static void SetFactShowStoryDialog(byte id)
    {
        GetPlayerProgress().SetFactShowStoryDialog(id);
        SaveUserData();
    }
    #endregion

    #region Action

    /// <summary>
    /// One subscription is fanned out to the star options for 1, 2 and 3 stars, and removal mirrors
    /// it, so a handler added twice is called twice per award. It needs the singleton present when
    /// subscribing.
    /// </summary>
    public static event Action<Award> OnPlayerReceivedStarsAward
    {
        add
        {
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(1).OnPlayerReceivedAward += value;
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(2).OnPlayerReceivedAward += value;
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(3).OnPlayerReceivedAward += value;
        }

        remove
        {
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(1).OnPlayerReceivedAward -= value;
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(2).OnPlayerReceivedAward -= value;
            SingleTone.dataOfPlayer.GetBattleOptions().GetStarOptionByStars(3).OnPlayerReceivedAward -= value;
        }
    }

    /// <summary>
    /// Attaches the handler to each location's award present at the moment of subscription.
    /// </summary>
    public static event Action<Award> OnPlayerReceivedAwardOfLocation
    {
        add
        {
            foreach (var location in SingleTone.dataOfPlayer.locations)
                location.award.OnPlayerReceivedAward += value;
        }

        remove
        {
            foreach (var location in SingleTone.dataOfPlayer.locations)
                location.award.OnPlayerReceivedAward -= value;
        }
    }

    /// <summary>
    /// Raised by the relay methods that Awake subscribes to PlayerProgress events.
    /// </summary>
    public static event Action<TypeLocation> OnOpenNewLocation;
    public static event Action<TypeLocation, TypeStateLocation> OnLocationStateChanged;

    public static int GetLastIndexNotReceivedAward()
    {
        return SingleTone.dataOfPlayer.currentAwardOfLocation.GetLastIndexNotReceivedAward(ProgressLocation);
    }

    /// <summary>
    /// Uses progress computed for the given location rather than the current location's
    /// ProgressLocation.
    /// </summary>
    public static int GetLastIndexNotReceivedAward(int indexLocation)
    {
        return SingleTone.dataOfPlayer.GetAwardOfLocation(indexLocation).GetLastIndexNotReceivedAward(GetProgressLocation(indexLocation));
    }

    public static bool CheckNotReceivedAward()
    {
        return SingleTone.dataOfPlayer.currentAwardOfLocation.CheckNotReceivedAward(ProgressLocation);
    }

    public static bool CheckNotReceivedAward(int indexLocation)
    {
        return SingleTone.dataOfPlayer.GetAwardOfLocation(indexLocation).CheckNotReceivedAward(GetProgressLocation(indexLocation));
    }

    public static BoolValuePair<TypeBehaviourMechanism> GetActualMechanism()
    {
        return GetBattleOptions().GetActualMechanism();
    }

    /// <summary>
    /// The star count is turned into experience by the battle options, and the grant runs as a
    /// coroutine; OnCompleteGiveExperience signals the end.
    /// </summary>
    public static void GiveExperience(int countStars, float timeGiveExperience)
    {
        int awardExp = SingleTone.dataOfPlayer.GetBattleOptions().GetExpByStars(countStars);
        SingleTone.StartCoroutine(ProgrammGiveExperience(timeGiveExperience, awardExp));
    }

    public static void GiveAward(int countStars)
    {
        SingleTone.dataOfPlayer.GetBattleOptions().GiveAwardByStars(countStars);
    }

    public static event Action OnCompleteGiveExperience;

    public static event Action<int> OnChangeCountCandys;
    public static event Action<int> OnChangeCountEnergy;
    public static event Action<int> OnChangeCountSpin;
    public static event Action<int> OnChangeCountPartMechanism;

    static IEnumerator ProgrammGiveExperience(float time, int awardExp)
    {
        // Runs synchronously up to its first yield, so the target uses experience as it stands
        // when GiveExperience is called.
        int targetValueExperience = CurrentDataOfPlayer.Experience + awardExp;
        yield return SingleTone.StartCoroutine(ProgrammSetExperience(targetValueExperience, time));
    }
    #endregion

    public static BattleOptions GetBattleOptions()
    {
        return SingleTone.dataOfPlayer.GetBattleOptions();
    }

    public static TypeBehaviourGnomes[] GetUnknowGnomes(TypeLocation typeLocation)
    {
        return SingleTone.dataOfPlayer.GetUnknowGnomes(typeLocation);
    }

    public static TypeBehaviourMechanism[] GetFreeMechanismsOnLocation(TypeLocation typeLocation)
    {
        return SingleTone.dataOfPlayer.GetLocationByType(typeLocation).FreeMechanism;
    }

    public static LocationOptions GetLocationByType(TypeLocation typeLocation)
    {
        return SingleTone.dataOfPlayer.GetLocationByType(typeLocation);
    }

    public static void OpenLockLocation(TypeLocation type)
    {
        SingleTone.dataOfPlayer.OpenLockLocation(type);
    }

    #region Rewarding
    public static int CandysFor_1_Star
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[1].neededCandys; }
    }

    public static int CandysFor_2_Star
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[2].neededCandys; }
    }

    public static int CandysFor_3_Star
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[3].neededCandys; }
    }

    public static int GetExperienceByCountStars(int countStarts)
    {
        // Only 1 to 3 stars map to experience; any other count, such as 0 or 4, gives 0.
        switch (countStarts)
        {
            case 1: return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[1].experience;
            case 2: return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[2].experience;
            case 3: return SingleTone.dataOfPlayer.GetBattleOptions().DictStars[3].experience;
            default: return 0;
        }
    }
    #endregion

    #region Color
    public static JellyColor[] availableColorsJelly
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().AvailableColorsJelly; }
    }

    public static JellyColor[] availableColorsFactory
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().AvailableColorsFactory; }
    }

    public static JellyColor randomJellyColor
    {
        // Random.Range with integers excludes the upper bound, so the index lies in 0 to Length −
        // 1. With an empty array Range(0, 0) returns 0 and the indexing throws.
        get
        {
            int countAwailableColors = availableColorsJelly.Length;
            int randomIndex = UnityEngine.Random.Range(0, countAwailableColors);
            return availableColorsJelly[randomIndex];
        }
    }

    public static JellyColor randomFactoryColor
    {
        get
        {
            int countAwailableColors = availableColorsFactory.Length;
            int randomIndex = UnityEngine.Random.Range(0, countAwailableColors);
            return availableColorsFactory[randomIndex];
        }
    }

    public static bool availableBasicMixColors
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().AvailableBasicMixColors; }
    }

    public static bool availableMiddleMixColors
    {
        get { return SingleTone.dataOfPlayer.GetBattleOptions().AvailableMiddleMixColors; }
    }
    #endregion

    #region LevelsOfLocation
    public static int IndexLastPlayningLevel
    {
        // Returns the first Active entry; when none is Active, for instance once every level is
        // complete, it falls back to LevelLoader's last level index.
        get
        {
            for (int i = 0; i < CurrentLevelsResultInfo.Length; i++)
            {
                if (CurrentLevelsResultInfo[i].typeCompleted == TypeCompleted.Active)
                    return i;
            }
            return LevelLoader.indexLastLevelOnLocation;
        }
    }

    public static TypeLocation TypeLastPlayningLocation
    {
        get { return CurrentDataOfPlayer.typeLastPlayningLocation; }
        set { CurrentDataOfPlayer.typeLastPlayningLocation = value; }
    }

    static LevelResultInfo[] CurrentLevelsResultInfo
    {
        get { return CurrentDataOfPlayer.currentLevelsResultInfo; }
    }

    static LevelResultInfo[] NextLevelsResultInfo
    {
        get { return CurrentDataOfPlayer.NextLevelsResultInfo; }
    }

    static bool existenceNextLocation
    {
        // Assumes TypeLocation values run contiguously from 0; with three values and the last
        // location at 2, 3 ≤ 2 is false.
        get
        {
            int indexNextLocation = (int)TypeLastPlayningLocation + 1;
            int maxIndexLocation = Enum.GetValues(typeof(TypeLocation)).Length - 1;
            bool result = indexNextLocation <= maxIndexLocation;
            return result;
        }
    }
    #endregion

    #endregion

    #region Methods
    void Reset()
    {

    }

    /// <summary>
    /// The singleton is bound first, because TryLoad reaches the data through it. The subscriptions
    /// follow loading so they attach to the PlayerProgress current after loading, and Init runs
    /// last.
    /// </summary>
    void Awake()
    {
        SingleTone = this;
        TryLoad();
        CurrentDataOfPlayer.OnOpenNewLocation += CallEventOpenNewLocation;
        CurrentDataOfPlayer.OnLocationStateChanged += CallOnLocationStateChanged;
        dataOfPlayer.Init();
    }

    /// <summary>
    /// Relays the instance-level progress events to the static events that other code subscribes
    /// to.
    /// </summary>
    void CallOnLocationStateChanged(TypeLocation typeLocation, TypeStateLocation stateLocation)
    {
        if (OnLocationStateChanged != null)
            OnLocationStateChanged(typeLocation, stateLocation);
    }

    void CallEventOpenNewLocation(TypeLocation typeLocation)
    {
        if (OnOpenNewLocation != null)
            OnOpenNewLocation(typeLocation);
    }

    internal static BalanceMechanism GetMechanismByTypeBehaviour(TypeBehaviourMechanism type)
    {
        return GetBattleOptions().mechanismsOptions.GetMechanismByTypeBehaviour(type);
    }

    /// <summary>
    /// Unity calls this after a scene load; it records the loaded location without saving.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        TypeLastPlayningLocation = LevelLoader.currentTypeLocation;
    }

    public static void WriteCacheMechanismInfoFromScene()
    {
        var objectInfo = ObjectsOfScene.GetObjectsByType(TypeGameContent.Mechanism, false);
        // The scene object's behaviour value is cast to the mechanism enum, and its position is
        // taken from the transform at the time of the call.
        MechanismsInstanceInScene = objectInfo.Select(a => new MechanismOfPlayerInfo((TypeBehaviourMechanism)a.typeBehaviour, a.obj.transform.position)).ToArray();
        SaveUserData();
    }

    /// <summary>
    /// First, every level that isn't Locked becomes Complete, including the previous Active one. If
    /// nothing is Complete, level 0 becomes Active. Otherwise the first non-complete entry directly
    /// after a completed one, or level 0 itself, becomes Active, even if it was Locked: setting
    /// level 2 of [C, C, A, L] to Complete yields [C, C, C, A]. When all are Complete, none stays
    /// Active. An empty array makes All true, so the write to index 0 throws.
    /// </summary>
    static void RecalculateLevelsTypeCompleted()
    {
        for (int i = 0; i < CurrentLevelsResultInfo.Length; i++)
            CurrentLevelsResultInfo[i].typeCompleted = CurrentLevelsResultInfo[i].typeCompleted == TypeCompleted.Locked ? TypeCompleted.Locked : TypeCompleted.Complete;

        bool allNotCompleted = CurrentLevelsResultInfo.All(a => a.typeCompleted != TypeCompleted.Complete);
        if (allNotCompleted)
            CurrentLevelsResultInfo[0].typeCompleted = TypeCompleted.Active;
        else
        {
            bool lastLevelCompleted = true;
            for (int i = 0; i < CurrentLevelsResultInfo.Length; i++)
            {
                bool currentLevelCompleted = CurrentLevelsResultInfo[i].typeCompleted == TypeCompleted.Complete;
                if (!currentLevelCompleted && lastLevelCompleted)
                {
                    CurrentLevelsResultInfo[i].typeCompleted = TypeCompleted.Active;
                    break;
                }
                lastLevelCompleted = currentLevelCompleted;
            }
        }
    }

    /// <summary>
    /// Every persisting static writer funnels through here to the balance options' Save.
    /// </summary>
    public static void SaveUserData()
    {
        SingleTone.dataOfPlayer.Save();
    }

    static void TryLoad()
    {
        SingleTone.dataOfPlayer.TryLoad();
    }
    #endregion

    #region ContextMenu
    [ContextMenu("ChitCountParts")]
    void ChitCountParts()
    {

    }

    /// <summary>
    /// These context-menu commands run from the Inspector, possibly before Awake, so they bind the
    /// singleton themselves first.
    /// </summary>
    [ContextMenu("TestSave")]
    void TestSave()
    {
        SingleTone = this;
        SaveUserData();
    }

    [ContextMenu("TestLoad")]
    void TestLoad()
    {
        SingleTone = this;
        TryLoad();
    }

    [ContextMenu("TEstSaveResultLevel")]
    void TEstSaveResultLevel()
    {
        SingleTone = this;
        TypeCompleteLevel = TypeCompleted.Complete;
        CountStars = 5;
        SaveUserData();
    }

    [ContextMenu("OpenAllLevelOnFirstLocation")]
    void OpenAllLevelOnFirstLocation()
    {
        // Marks all but the last two PentHouse entries Complete with 2 stars, then sets entry 8
        // Active with 3 stars; for a ten-entry array that leaves level 9 as it was. Nothing is
        // saved.
        for (int i = 0; i < CurrentDataOfPlayer.GetLevelResultInfoByTypeLocation(TypeLocation.PentHouse).Length - 2; i++)
            CurrentDataOfPlayer.GetLevelResultInfoByTypeLocation(TypeLocation.PentHouse)[i] = new LevelResultInfo(TypeCompleted.Complete, 2);
        CurrentDataOfPlayer.GetLevelResultInfoByTypeLocation(TypeLocation.PentHouse)[8] = new LevelResultInfo(TypeCompleted.Active, 3);
    }

    [ContextMenu("TestPerfomace1")]
    void TestPerfomace1()
    {
        TestPerfomace.TestTimeMetod(SaveUserData);
    }

    [ContextMenu("TestExperienceMath")]
    void TestExperienceMath()
    {
        // Each assignment passes through the Experience setter, so this changes and saves real
        // progress and can trigger awards while logging the resulting level.
        Experience = 50;
        Debug.Log(LevelPlayer);
        Experience = 100;
        Debug.Log(LevelPlayer);
        Experience = 150;
        Debug.Log(LevelPlayer);
        Experience = 200;
        Debug.Log(LevelPlayer);
        Experience = 201;
        Debug.Log(LevelPlayer);
        Experience = 250;
        Debug.Log(LevelPlayer);
        Experience = 500;
        Debug.Log(LevelPlayer);
    }

    [ContextMenu("TestProgressExperienceMath")]
    void TestProgressExperienceMath()
    {
        Experience = 0;
        Debug.Log(ProgressExperience);
        Experience = 55;
        Debug.Log(ProgressExperience);
        Experience = 100;
        Debug.Log(ProgressExperience);
        Experience = 150;
        Debug.Log(ProgressExperience);
        Experience = 250;
        Debug.Log(ProgressExperience);
        Experience = 310;
        Debug.Log(ProgressExperience);
        Experience = 500;
        Debug.Log(ProgressExperience);
    }

    [ContextMenu("TestAddExperience")]
    void TestAddExperience()
    {
        // Reads then writes once through the setter, adding 75 with a single save.
        Experience += 75;
    }
    #endregion
}
