/*
 * Configures one battle: which mechanism, award and jelly-colour assets it uses, attack waves
 * whose power follows a curve over time, timed manual attack windows, gnome pools and prefabs.
 * Award and colour members only forward to the referenced assets. GetActualMechanism chooses the
 * mechanism that an ActualMechanism reward can grant.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
[CreateAssetMenu(fileName = "BattleOptions", menuName = "SettingFiles/BalanceBattle")]
public class BattleOptions : ScriptableObject
{
    public BalanceMechanismsOptions mechanismsOptions;
    [SerializeField]
    AwardOptions award;
    [SerializeField]
    JellyColorsOptions jellyColors;


    [Tooltip("На этом уровне заводы меняют свой цвет?")]
    public bool factoryChangeColor = true;
    public WaveAttack[] waves;
    [Header("Ручное управление аспектами")]
    public ManuallyAttackMode[] attacksByTime;


    [Header("Актуальные механизмы")]
    [Tooltip("Актуальные механизмы для текущего баланса - отражает информацию о том какие механизмы помогли пройти данный баланс")]
    [SerializeField] TypeBehaviourMechanism[] actualMechanisms = new TypeBehaviourMechanism[0];
    TypeBehaviourMechanism defautActualMechanism = TypeBehaviourMechanism.CandyElectroBomb;

    public TypeBehaviourGnomes[] availableGnomes;
    [Tooltip("Префаб гейм мастера - который будет посылать атаки на игрока")]
    public GameObject prefabGM;
    [Tooltip("Префаб спавнера желе - который будет создавать желе")]
    public GameObject prefabSpawnerJelly;


    public GameObject[] otherPrefabs;

    #region ActualMechanisms

    /// <summary>
    /// Filters the list to mechanisms not locked in the balance and not yet owned, keeps those
    /// whose candy cost fits the player's candies, and returns the most expensive with true. If any
    /// stage is empty, it returns CandyElectroBomb with false. Example: with 30 candies and costs
    /// 10, 25 and 40, the 25 one wins; on a tie, the earlier entry in the array is kept.
    /// </summary>
    public BoolValuePair<TypeBehaviourMechanism> GetActualMechanism()
    {
        //если нет актуальных возвращается базовая
        if (actualMechanisms.Length == 0)
        {
            return new BoolValuePair<TypeBehaviourMechanism>(defautActualMechanism, false);
        }

        var typesExisted = actualMechanisms.Where(a => mechanismsOptions.GetMechanismByTypeBehaviour(a).locked == false).ToArray();
        typesExisted = typesExisted.Where(a => GameDataManager.GetAvilableMechanism().Contains(a) == false).ToArray();
        if (typesExisted.Count() == 0)
        {
            return new BoolValuePair<TypeBehaviourMechanism>(defautActualMechanism, false);
        }

        int currentCountCandys = GameDataManager.CountCandys;
        var typesLessCandys = typesExisted.Where(a => mechanismsOptions.GetMechanismByTypeBehaviour(a).CostCandys <= currentCountCandys).ToArray();
        if (typesLessCandys != null && typesLessCandys.Count() > 0)
        {
            typesLessCandys = typesLessCandys.OrderByDescending(a => mechanismsOptions.GetMechanismByTypeBehaviour(a).CostCandys).ToArray();
            return new BoolValuePair<TypeBehaviourMechanism>(typesLessCandys.ElementAt(0), true);
        }
        else
        {
            return new BoolValuePair<TypeBehaviourMechanism>(defautActualMechanism, false);
        }
    }

    #endregion ActualMechanisms
    #region Awards

    public void GiveAwardByStars(int countStars) => award.GiveAwardByStars(countStars);

    public int GetExpByStars(int countStars) => award.GetExpByStars(countStars);

    public StarOptions GetStarOptionByStars(int countStars) => award.GetStarOptionByStars(countStars);

    public Dictionary<int, StarOptions> DictStars => award.DictStars;

    #endregion Awards
    #region JellyColors

    /// <summary>
    /// The setters write into the shared JellyColorsOptions asset, so every BattleOptions that
    /// references it sees the change.
    /// </summary>
    public JellyColor[] AvailableColorsJelly { get => jellyColors.availableColorsJelly; set => jellyColors.availableColorsJelly = value; }
    public JellyColor[] AvailableColorsFactory { get => jellyColors.availableColorsFactory; set => jellyColors.availableColorsFactory = value; }

    public bool AvailableBasicMixColors { get => jellyColors.availableBasicMixColors; set => jellyColors.availableBasicMixColors = value; }
    public bool AvailableMiddleMixColors { get => jellyColors.availableMiddleMixColors; set => jellyColors.availableMiddleMixColors = value; }

    #endregion JellyColors
    #region WaveAttacks

    /// <summary>
    /// indexWave is not range-checked here or in GetAttackStates.
    /// </summary>
    public float GetCurrentPower(float timeProgress, int indexWave)
    {
        return waves[indexWave].GetCurrentPower(timeProgress);
    }

    public Dictionary<TypeMissionOfGnome, bool> GetAttackStates(float time, int indexWave)
    {
        return waves[indexWave].GetAttackStates(time);
    }

    /// <summary>
    /// Counts each wave's time plus its delay: two default waves give 2 × (30 + 5) = 70.
    /// </summary>
    public float GetTimeAllWaves()
    {
        return waves.Sum(a => a.time + a.deley);
    }


    /// <summary>
    /// Falls back to the battle-wide pool when the wave has no gnomes of its own or the index is
    /// past the last wave.
    /// </summary>
    public TypeBehaviourGnomes[] currentAvailableGnomes(int indexWave)
    {
        if (indexWave < waves.Length && waves[indexWave].gnomes.Length > 0)
            return waves[indexWave].gnomes;
        return availableGnomes;
    }

    /// <summary>
    /// Combines the battle-wide pool with every wave's own list and removes duplicates.
    /// </summary>
    public TypeBehaviourGnomes[] GetAllUsedGnomes()
    {
        var resultList = availableGnomes.ToList();
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i].gnomes.Length > 0)
                resultList.AddRange(waves[i].gnomes);
        }
        return resultList.Distinct().ToArray();
    }

    #endregion WaveAttacks

}

[System.Serializable]
public class ManuallyAttackMode
{
    public float timeWaiting;
    public float timeActive;
    public TypeMissionOfGnome type;

    /// <summary>
    /// Active during the first timeActive seconds of each timeWaiting period, but never within the
    /// first period. With timeWaiting 10 and timeActive 3: time 5 is false, 12 is true, 15 is false
    /// and 20 is true. A timeWaiting of 0 makes the remainder NaN, so the window never opens.
    /// </summary>
    public bool IsActive(float time)
    {
        float diff = time % timeWaiting;
        return diff < timeActive && time > timeWaiting;
    }
}

[System.Serializable]
public class WaveAttack
{
    [SerializeField] ManuallyAttackMode[] manuallyAttacks;
    public AnimationCurve curve;
    [SerializeField] float power = 20;
    public float deley = 5;
    public float time = 30;

    public TypeBehaviourGnomes[] gnomes = new TypeBehaviourGnomes[0];

    public float Power
    {

        get
        {
            // The stored value is multiplied by the player's complexity only in play mode; outside
            // play the raw value is returned.
            if (Application.isPlaying)
                return power * GameDataManager.GetPlayerProgress().complexity;
            return power;
        }
        set
        {
            power = value;
        }
    }

    /// <summary>
    /// The curve value at timeProgress scales Power: power 20, complexity 1.5 and curve value 0.5
    /// give 15.
    /// </summary>
    public float GetCurrentPower(float timeProgress)
    {
        var currrentPower = curve.Evaluate(timeProgress);
        return Power * currrentPower;
    }

    bool CheckAttackState(TypeMissionOfGnome type, float time)
    {
        // When several manual attacks share a type, only the first one counts.
        if (manuallyAttacks.Any(a => a.type == type))
        {
            var attack = manuallyAttacks.First(a => a.type == type);
            return attack.IsActive(time);
        }
        return false;
    }

    /// <summary>
    /// Every TypeMissionOfGnome value gets an entry, and types without a manual attack are always
    /// false.
    /// </summary>
    public Dictionary<TypeMissionOfGnome, bool> GetAttackStates(float time)
    {
        var result = new Dictionary<TypeMissionOfGnome, bool>();
        var types = Enum.GetValues(typeof(TypeMissionOfGnome)).Cast<TypeMissionOfGnome>().ToArray();
        for (int i = 0; i < types.Length; i++)
        {
            result.Add(types[i], CheckAttackState(types[i], time));
        }
        return result;
    }
}
