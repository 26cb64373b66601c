/*
 * Runs the battle's attack waves. Start reads the battle options, then for each wave waits out its
 * delay, records the wave's start, calls UpdateState, waits out the wave's duration and advances
 * indexWave. UpdateState leads to SendNextAttack, which refreshes the mission flags, computes the
 * power still needed and spawns matching gnomes one by one. When a spawn run completes, or nothing
 * was chosen, UpdateState is called again, so attacks chain until the wave's active phase ends.
 * Time is game time minus accumulated pause, and Progress reports the elapsed share of all waves.
 */
using Torvalio.RegistrGameObjects;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Дизайнер механик игры
/// Динамическая оценка навыков игрока и на основании неё регулировка натиска
/// </summary>
public class AiGameDesign : MonoBehaviour, IProgress, IRecipientChangePause
{
    /// <summary>
    /// Set in Awake to the instance that awoke last.
    /// </summary>
    public static AiGameDesign singleTone;
    [SerializeField]
    private BalanceGnomesOptions balanceGnomes;
    [SerializeField]
    private BalanceMechanismsOptions balanceMechanisms;

    [SerializeField]
    private PointsBase points;
    [Tooltip("Автоматически или вручную определять каких гномов посылать в атаку")]
    [SerializeField]//editor    
    private bool interactiveMode=false;
    /// <summary>
    /// Energy coefficient at the previous scan; it starts at 0, so the first scan compares against
    /// 0.
    /// </summary>
    private float valueLastScanEnergy;
    [Tooltip("Каких гномов послать если стало много предметов")]
    [SerializeField]
    private TypeMissionOfGnome typeAttackByItems = TypeMissionOfGnome.Simple;
    [Tooltip("Каких гномов послать если в игре стало много механизмов")]
    [SerializeField]
    private TypeMissionOfGnome typeAttackByMechanisms = TypeMissionOfGnome.DestroyMechanisms;
    [Tooltip("Каких гномов послать если в игре есть 1 или более черных желе")]
    [SerializeField]//editor    
    private TypeMissionOfGnome typeAttackByBlackJelly;
    [Tooltip("Каких гномов послать если игрок часто использует тап")]
    [SerializeField]
    private TypeMissionOfGnome typeAttackByTaps =TypeMissionOfGnome.TapResistance;
    [Tooltip("Каких гномов послать если игрок часто использует молнию")]//editor    
    [SerializeField]
    private TypeMissionOfGnome typeAttackByEnergy = TypeMissionOfGnome.ElectricityResistance;
    [Tooltip("Каких гномов послать если игрок накопил много ярости")]//editor    
    [SerializeField]
    private TypeMissionOfGnome typeAttackByRage = TypeMissionOfGnome.MoreGnomes;
    /// <summary>
    /// Behaviour types picked recently by SelectBestGnomeForMission; a type is not picked again
    /// until every candidate of its mission has been picked, and then the list is cleared.
    /// </summary>
    [SerializeField]
    private List<TypeBehaviourGnomes> listCreatedTypes=new List<TypeBehaviourGnomes>();
   
    /// <summary>
    /// One flag per mission type; gnomes of a mission are chosen only while its flag is true. In
    /// scheduled mode the whole dictionary is replaced by the wave's states.
    /// </summary>
    private Dictionary<TypeMissionOfGnome, bool> dictAttackStateByType;
    /// <summary>
    /// Pause-adjusted game time at which the current wave's active phase began; it is used to
    /// measure wave progress.
    /// </summary>
    private float timeWaveStarted;

    #region PrivateDeleyTime
    private float timeStarted;
    private float timePassed;
    private BattleOptions battleOptions;
    private bool updateUI;
    /// <summary>
    /// Index into battleOptions.waves; it reaches waves.Length once the last wave's time has
    /// passed.
    /// </summary>
    private int indexWave=0;
    /// <summary>
    /// Game-time gap between spawning two consecutive gnomes of one attack.
    /// </summary>
    private float minTimeDeleySpawn=0.1f;
    #endregion

    #region TestSetting
    [Header("Test setting")]
    public BalanceGnome[] testAvailableGnomes;
    public float testPower;
    public BalanceGnome[] resultGnomes;
    #endregion

    #region PrivateProgress
    /// <summary>
    /// The wait that Start is currently on, kept so that IsPaused can pause it.
    /// </summary>
    private MyYield yieldInstruction;
    private bool isPaused;
    /// <summary>
    /// Total game time spent paused, added up in Update and subtracted by the time property.
    /// </summary>
    private float timeInPause;
    #endregion

    #region PublicProgress
    private float progress = 0f;
    #region Countable in item manager
    private int countGnomes;
    #endregion 
    public System.Action onProgressMax;
    #endregion

    #region MovesSpeedSetting

    #region SettingAttackByItems
    [Header("Интерктивное управление аспектами")]//editor
    [Tooltip("Минимальное количество конфет для активации борьбы с этим аспектом игры")]//editor
    [SerializeField]
    private int countItems = 6;
    [Tooltip("Минимальное количество механизмов для активации борьбы с этим аспектом игры")]//editor
    [SerializeField]
    private int countMechanisms=3;
    #endregion
    [Tooltip("Минимальное количество черных желе для активации борьбы с этим аспектом игры")]//editor    
    [SerializeField]
    private int countBlackJelly=1;
    #region SettingAttackByTaps
    [Tooltip("Минимальное количество кликов/тапов для активации борьбы с этим аспектом игры")]//editor
    [SerializeField]
    private int countTaps = 10;   
    [Tooltip("Переод времени по которому измеряется количество кликов/тапов")]//editor
    [SerializeField]
    private float periodScanTaps = 5f;
    #endregion
    #region SettingAttackByEnergy
    [Tooltip("Минимальное количество потраченной енергии потраченное за отрезок времени для активации борьбы с этим аспектом игры, от 0 до 1")]//editor
    [SerializeField]
    private float energyOfPlayer = 0.3f;
    [Tooltip("Переод времени по которому измеряется количество потраченной енергии")]//editor
    [SerializeField]
    private float periodScanEnergy = 5f;
    #endregion
    #region SettingAttackByRage
    [Tooltip("Минимальное прогресс ярости игрока для активации борьбы с этим аспектом игры, от 0 до 1")]//editor
    [SerializeField]
    private float rageOfPlayer = 0.8f;
    #endregion
    #endregion
    private float timeLastTryCreate;
    private float LevelProgress
    {
        get
        {
            return 1;
        }
    }
    #region PublicVariables

    #region Interface IProgress property
    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            // OnProgressMax fires only on a crossing from below 1 to 1 or more, so repeated sets
            // at or above 1 do not fire it again; setting a value below 1 arms it again.
            if (progress < 1 && value >= 1)
                if (OnProgressMax != null)
                    OnProgressMax();
            progress = value;
        }
    }

    public System.Action OnProgressMax
    {
        get
        {
            return onProgressMax;
        }

        set
        {
            onProgressMax = value;
        }
    }
    #endregion

    #region Interface IRecipientChangePause
    public bool IsPaused
    {
        get
        {
            return isPaused;
        }
        set
        {
            // Passes the pause on to the wave delay or duration wait currently in progress.
            if (yieldInstruction != null)
                yieldInstruction.isPause = value;
            isPaused = value;
        }
    }
    #endregion

    #endregion

    #region PrivateVariables
    /// <summary>
    /// True initially and during each wave's delay; while it is set, UpdateState sends no attack.
    /// </summary>
    private bool nowDeleyTime=true;
    #region duplicant Time
    /// <summary>
    /// Game time with paused spans removed; for example, a TimeOfGame of 50 with 8 paused gives 42.
    /// </summary>
    private float time
    {
        get
        {
            return PauseManager.TimeOfGame-timeInPause;
        }
    }
    #endregion 

    #endregion

    #region TestMethods
    #region GenerateAttack
    [ContextMenu("TestGenerateAttack")]
    void TestGenerateAttack()
    {
        // Clears the pick history so that earlier picks do not filter the test result.
        listCreatedTypes.Clear();
        resultGnomes= GenerateAttack(testPower,testAvailableGnomes);
    }
    #endregion
    #region TestCalculatePower
    [ContextMenu("TestCalculatePower")]
    void TestCalculatePower()
    {
        testPower = GetCurrentPower();
    }
    #endregion
    #endregion

    #region EventCicles

    void Awake()
    {
        singleTone = this;
        dictAttackStateByType = new Dictionary<TypeMissionOfGnome, bool>(); 
        // Every mission type starts inactive and must be a key, because GetAttackStateByType reads
        // through the indexer.
        TypeMissionOfGnome[] types = Enum.GetValues(typeof(TypeMissionOfGnome)).Cast<TypeMissionOfGnome>().ToArray();
        for (int i = 0; i < types.Length; i++)
        {
            dictAttackStateByType.Add(types[i], false);
        }
    }

    private void OnDisable()
    {
        
        // Forcing Progress to 1 fires OnProgressMax if progress had not yet reached 1.
        Progress = 1;

        // Stops the wave loop, any spawn run, delayed retries and the energy scan; Unity does not
        // run Start again if the component is re-enabled.
        StopAllCoroutines();
        Debug.Log("game designer отключился");
    }

    IEnumerator Start()
    {
        battleOptions = GameDataManager.GetBattleOptions();
        WaveAttack[] waves = battleOptions.waves;       

        timeStarted = time;
        updateUI = true;
        // The energy scan runs only in interactive mode.
        if (interactiveMode)
            StartCoroutine(ProgrammEnergyScan());
        foreach (var wave in waves)
        {
            nowDeleyTime = true;
            // No attack is sent during the delay; after it, only the first attack of the wave is
            // started here, and the rest chain from UpdateState while the wave's time runs.
            yieldInstruction = new MyYield(wave.deley, TypeTime.GameTime);
            yield return yieldInstruction;
            timeWaveStarted = time;
            nowDeleyTime = false;
            UpdateState();
            yieldInstruction = new MyYield(wave.time, TypeTime.GameTime);
            yield return yieldInstruction;
            // Incremented after the wave's duration, so during the next wave's delay indexWave
            // already points at that wave.
            indexWave++;
        }
        // Progress stops updating after the last wave.
        updateUI = false;
    }

    void Update()
    {
        if (IsPaused)
        {
            // While paused, only the pause total grows, so the time property stands still.
            timeInPause += PauseManager.deltaTime;
            return;
        }        

        if (indexWave>=battleOptions.waves.Length)
        {            
            // Disabling runs OnDisable, which pushes Progress to 1 and stops all coroutines.
            enabled = false;
        }

        if (updateUI)
        {
            timePassed = time - timeStarted;
            float maxTime = battleOptions.GetTimeAllWaves();
            // For example, 30 s passed out of 120 s for all waves gives a Progress of 0.25.
            Progress = timePassed / maxTime;
        }
    }
    #endregion

    #region PrivateMethods

    private void UpdateState()
    {
        if (IsPaused)
        {
            // While paused, the check is retried every 1 s of game time instead of attacking.
            StartCoroutine(ActionAfterDeley(UpdateState, 1f));
            return;
        }
        // Attacks go out only in a wave's active phase and before the total wave time has passed;
        // otherwise the chain stops until Start calls UpdateState for the next wave.
        if (timePassed<battleOptions.GetTimeAllWaves()
            && !nowDeleyTime)
            SendNextAttack();
    }

    private void SendNextAttack()
    {
        UpdateAttackStates();
      
        BalanceGnome[] availableGnomes =  balanceGnomes.gnomes;
        // Only gnomes whose behaviour type the battle options allow for the current wave are
        // candidates.
        availableGnomes = availableGnomes.Where(a => battleOptions.currentAvailableGnomes(indexWave).Contains(a.typeBehaviourGnome)).ToArray();

        float neededPower = GetCurrentPower();        
        BalanceGnome[] gnomes = GenerateAttack(neededPower,availableGnomes);

        if (gnomes.Length > 0)
        {
            StartCoroutine(LaunchAttackGnomes(gnomes));
        }
        else
        {
            // If nothing was chosen, for example with a needed power of 0 or no active mission, it
            // retries after 0.5 s so the chain keeps going.
            StartCoroutine(ActionAfterDeley(UpdateState,0.5f));
        }
    }

    private float GetPowerGnomeInScene()
    {
        ObjectInfo[] glnomes = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy);
        // Adds up the balance power of every enemy gnome in the scene, looked up by its behaviour
        // type.
        float powerGnomes = glnomes.Sum(a => balanceGnomes.GetGnomeByTypeBehaviour((TypeBehaviourGnomes)a.typeBehaviour).Power);
        return powerGnomes;
    }

    private float GetPowerMechanismInScene()
    {
        ObjectInfo[] mechanismsInfo = ObjectsOfScene.GetObjectsByType(TypeGameContent.Mechanism);
        float powerMechanism = mechanismsInfo.Sum(a => 
        balanceMechanisms.GetMechanismByTypeBehaviour((TypeBehaviourMechanism)a.typeBehaviour).Power);
        return powerMechanism;
    }

    /// <summary>
    /// Turns how far the current wave has run into a target power; for example, 15 s into a 60 s
    /// wave passes a progress of 0.25 for wave indexWave.
    /// </summary>
    public float GetBasePower()
    {
        // своеременный набор сложности для игрока волна
        float waveDuration = battleOptions.waves[indexWave].time;
        float currentTimeWave = time - timeWaveStarted;
        // значение в диапозоне от 0 до 1;
        float progressWave = currentTimeWave / waveDuration;
        float basePower = battleOptions.GetCurrentPower(progressWave,indexWave);
        return basePower;
    }

    private float GetCurrentPower()
    {
        float basePower = GetBasePower();
        // гномы уже заспавнены
        float powerInScene = GetPowerGnomeInScene();
        // механические препятствия установлены игроком
        float mechanismInSceneAddPower = GetPowerMechanismInScene();
        // Gnomes already present lower the demand, mechanisms raise it, and the result is floored
        // at 0: base 10, gnomes 4 and mechanisms 3 give 9, while base 5 and gnomes 8 give 0.
        float neededPower = Mathf.Clamp(basePower - powerInScene + mechanismInSceneAddPower, 0, float.PositiveInfinity);
        return neededPower;
    }

    /// <summary>
    /// Walks the mission types in enum order again and again, adding one suitable gnome for each
    /// active mission until the summed power reaches the need. The last pick may overshoot, and a
    /// need of 0 returns an empty array.
    /// </summary>
    private BalanceGnome[] GenerateAttack(float neededPower, BalanceGnome[] availableGnomes)
    {

        List<BalanceGnome> gnomesNeeded = new List<BalanceGnome>();
        float currentGeneratedPower = 0;

        while (currentGeneratedPower < neededPower)
        {
           IEnumerable<TypeMissionOfGnome> typeMissions = Enum.GetValues(typeof(TypeMissionOfGnome)).Cast<TypeMissionOfGnome>();

            foreach (var mission in typeMissions)
            {
                // The remaining power is recomputed before each mission, so later picks aim only
                // at what is left.
                float toAdd = neededPower - currentGeneratedPower;
                BalanceGnome toAddGnome = SelectBestGnomeForMission(availableGnomes, mission, toAdd);
                if (toAddGnome != null)
                {
                    listCreatedTypes.Add(toAddGnome.typeBehaviourGnome);
                    gnomesNeeded.Add(toAddGnome);
                    currentGeneratedPower += toAddGnome.Power;
                }

                if (currentGeneratedPower >= neededPower)
                    break;
            }

            // Nothing was chosen on the first pass, so pushing the total past the need ends the
            // loop with an empty result.
            if (gnomesNeeded.Count == 0)
                currentGeneratedPower = neededPower + 1;
        }
        return gnomesNeeded.ToArray();
    }

    /// <summary>
    /// Returns null when the mission is inactive or no candidate has it. Otherwise it keeps that
    /// mission's gnomes that are not in listCreatedTypes and takes the last one whose power fits
    /// maxPower, or else the first one at or above it. With powers [2,5,8], a maxPower of 6 picks 5
    /// and a maxPower of 1 picks 2.
    /// </summary>
    private BalanceGnome SelectBestGnomeForMission(BalanceGnome[] gnomes , TypeMissionOfGnome type, float maxPower)
    {
        bool stateNeededType = GetAttackStateByType(type);
        bool contains = gnomes.Any(a => a.typeMissionGnomes == type);
        if (stateNeededType && contains)
        {
            gnomes = gnomes.Where(a => a.typeMissionGnomes == type).ToArray();

            //если все гномы созданы - обновление
            if (gnomes.All(a => listCreatedTypes.Contains(a.typeBehaviourGnome)))
                listCreatedTypes.Clear();
            // не давать одного и того же гнома генерировать два раза подряд
            gnomes = gnomes.Where(a => !listCreatedTypes.Contains(a.typeBehaviourGnome)).ToArray();


            if (gnomes.Any(a => a.Power <= maxPower))
            {
                return gnomes.Last(a => a.Power <= maxPower);
            }
            else
            {
                return gnomes.First(a => a.Power >= maxPower);
            }

        }
        return null;
    }
    
    private bool GetAttackStateByType(TypeMissionOfGnome type)
    {
        // The type must be a key in the dictionary, or the indexer throws.
        return dictAttackStateByType[type];
    }
    #region Iterator Functions
    private IEnumerator LaunchAttackGnomes(params BalanceGnome[] gnomes)
    {
        foreach (var gnome in gnomes)
        {            
            // Each gnome spawns at the next point, minTimeDeleySpawn apart; after a further 1 s
            // the attack counts as complete and UpdateState may send the next one.
            BuilderFromResources.MakePrefabByType(gnome.typeBehaviourGnome, points.GetNext(), Quaternion.identity);
            yield return new MyYield(minTimeDeleySpawn, TypeTime.GameTime);
        }
        yield return new MyYield(1f, TypeTime.GameTime);
        OnCompleteWaveAttack();
    }
    #endregion 
    private float GetDeleySpawnByPower(float power)
    {
        // 20 power per second of delay, so a power of 10 gives 0.5.
        float k = 20;
        return power / k;
    }
    private void OnCompleteWaveAttack()
    {
        UpdateState();
    }

    /// <summary>
    /// In interactive mode each watched aspect turns its mission on when its count or measure
    /// reaches the threshold; for example, 7 items with countItems 6 activates typeAttackByItems.
    /// If two settings name the same mission, the later assignment wins. The energy flag is set
    /// only by ProgrammEnergyScan.
    /// </summary>
    private void UpdateAttackStates()
    {        
        if (interactiveMode)
        {
            int countItems_temp = ObjectsOfScene.GetObjectsByType(TypeGameContent.Item).Length;
            dictAttackStateByType[typeAttackByItems] = countItems_temp >= countItems;

            int countMechanisms_temp = ObjectsOfScene.GetObjectsByType(TypeGameContent.Mechanism).Length;
            dictAttackStateByType[typeAttackByMechanisms] = countMechanisms_temp >= countMechanisms;

            // Only jelly with hardcore behaviour counts as black jelly.
            int countJellyblack = ObjectsOfScene.GetObjectsByType<TypeBehaviourJelly>
                (TypeGameContent.Jelly, new TypeBehaviourJelly[] { TypeBehaviourJelly.JellyHardcore }).Length;
            dictAttackStateByType[typeAttackByBlackJelly] = countJellyblack>= countBlackJelly;

            int countTaps_temp = TapWeapon.GetCountTapByPeriod(periodScanTaps);
            dictAttackStateByType[typeAttackByTaps] = countTaps_temp>= countTaps;

            dictAttackStateByType[typeAttackByRage] = ComboManager.i.coeffCurrentRage >= rageOfPlayer; 
        }
        else
        {
            // своеременный набор сложности для игрока волна
            float waveDuration = battleOptions.waves[indexWave].time;
            float currentTimeWave = time - timeWaveStarted;
            // Scheduled mode replaces the whole dictionary with the current wave's states for its
            // elapsed time.
            dictAttackStateByType = battleOptions.waves[indexWave].GetAttackStates(currentTimeWave);
        }
    }
    #endregion
    #region NoPrivateMethods
    /// <summary>
    /// Runs the action after timeDeley seconds of game time; UpdateState uses it for pause and
    /// empty-attack retries.
    /// </summary>
    private IEnumerator ActionAfterDeley(Action action, float timeDeley = 0)
    {
        //задержка на timeDeley игрового времени
        yield return new MyYield(timeDeley, TypeTime.GameTime);
        action.Invoke();
    }
    #endregion

    #region ENEGRY TYPE ATTACK
    /// <summary>
    /// Every periodScanEnergy seconds, the energy mission turns on if the energy coefficient fell
    /// by at least energyOfPlayer since the last scan; a drop from 0.9 to 0.5 is 0.4, which passes
    /// a threshold of 0.3, while a rise gives a negative difference and turns it off.
    /// </summary>
    IEnumerator ProgrammEnergyScan()
    {
        while (true)
        {

            yield return new MyYield(periodScanEnergy, TypeTime.GameTime);
            float currentEnergy = EnergyManager.i.coeffEnergy;
            float deference = valueLastScanEnergy - currentEnergy;
            dictAttackStateByType[typeAttackByEnergy] = deference >= energyOfPlayer;
            valueLastScanEnergy = currentEnergy;
        }
    }
    #endregion 

    /// <summary>
    /// Pause notifications go through IsPaused, so the current wave wait is paused as well.
    /// </summary>
    void IRecipientChangePause.OnPauseTime()
    {
        IsPaused = true;
    }

    void IRecipientChangePause.OnPlayTime()
    {
        IsPaused = false;
    }
}
