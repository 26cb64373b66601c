/*
 * Describes one reward that can be granted to the player and applies it through GameDataManager.
 * GetResultChance rolls the percentage chance and, for the two mechanism types, also checks that
 * the reward still applies to this player. GiveAward then rolls an amount and routes it by type to
 * candies, spins, details or unlocked mechanisms. GiveAward does not repeat the chance check, so
 * callers that want it call GetResultChance first.
 */
using System.Linq;
using UnityEngine;
[System.Serializable]
public class Award
{
    [SerializeField]
    TypeAward type;
    [HideInInspector]
    public int count;
    [Tooltip("Механизм которые будет разблокирован - если у игрока есть такой механизм награда никогда будет выбрана")]
    [SerializeField]
    TypeBehaviourMechanism typeMechanism;
    [SerializeField]
    string name = "награда 1";
    [Range(0.01f, 100)]
    public float chance = 50;
    [SerializeField]
    int minCount = 1;
    [SerializeField]
    int maxCount = 1;

    /// <summary>
    /// Mechanism rewards have no amount and get 0. Unity's integer Random.Range excludes its upper
    /// bound, so maxCount + 1 makes the roll inclusive: minCount 1 and maxCount 3 give 1, 2 or 3.
    /// The setter writes only minCount.
    /// </summary>
    int RandomCount
    {
        get
        {
            if (type == TypeAward.Mechanism)
                return 0;

            return Random.Range(minCount, maxCount + 1);
        }
        set
        {
            minCount = value;
        }
    }

    float chanceCoeff => chance / 100;

    public bool GetResultChance()
    {
        float resultChance = Random.Range(0f, 1f);
        // Random.Range with floats includes both ends, so chance 100 gives a coefficient of 1 and
        // always passes, while chance 50 passes about half the time.
        bool checkChance = resultChance <= chanceCoeff;
        bool notExist = true;
        // A Mechanism reward is blocked once the player already owns that mechanism. An
        // ActualMechanism reward passes only while the battle balance reports a candidate. Every
        // other type depends on the roll alone.
        if (type == TypeAward.Mechanism)
        {
            var avilableMechanism = GameDataManager.GetAvilableMechanism();
            notExist = !avilableMechanism.Contains(typeMechanism);
        }
        else if (type == TypeAward.ActualMechanism)
        {
            notExist = GameDataManager.GetActualMechanism().result;
        }

        return checkChance && notExist;
    }

    public void GiveAward()
    {
        count = RandomCount;
        Debug.Log("игрок получил в награду " + type.ToString());
        switch (type)
        {
            case TypeAward.Candy:
                GameDataManager.CountCandys += count;
                break;
            case TypeAward.Spin:
                GameDataManager.CountSpin += count;
                break;
            case TypeAward.Mechanism:
                GiveMechanism();
                break;
            case TypeAward.Details:
                GiveDetails();
                break;
            case TypeAward.ActualMechanism:
                var mechanismResult = GameDataManager.GetActualMechanism();
                if (mechanismResult.result)
                {
                    // The chosen mechanism replaces the serialized one, so a later GetSpriteAward
                    // shows the mechanism actually given. When no candidate exists, nothing is
                    // granted.
                    typeMechanism = mechanismResult.value;
                    GiveMechanism();
                }
                break;
            default:
                Debug.LogError("награда с типом " + type.ToString() + " не выдается");
                break;
        }
    }

    void GiveMechanism()
    {
        GameDataManager.AddAvilableMechanism(typeMechanism);
    }

    void GiveDetails()
    {
        GameDataManager.AddCountDetail(count);
        Debug.Log("игрок получил в награду " + count + " деталей ");
    }

    public Sprite GetSpriteAward()
    {
        if (type == TypeAward.Mechanism ||
        type == TypeAward.ActualMechanism)
            return BuilderFromResources.LoadSpriteByType(typeMechanism);

        return BuilderFromResources.LoadSpriteByType(type);
    }
}
