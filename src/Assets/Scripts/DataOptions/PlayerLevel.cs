/*
 * One row of the player level table: its battle balance, the experience needed to level up, and a
 * Resources path for its tip prefab.
 */
using UnityEngine;
[System.Serializable]
public class PlayerLevel
{
    private const string pathTipDefaut = "Tips/DefautTip";
    public string name;

    [Tooltip("Используемый баланс в бою для этого уровня игрока")]
    public BattleOptions balanceOfBattle;
    [Tooltip("Количество опыта необходимое для повышения уровня игрока")]
    [SerializeField] public int ExperienceMax = 100;
    [Tooltip("Путь к префабу подсказки в папке Resources")]
    [SerializeField] string pathTip = pathTipDefaut;

    public GameObject GetTipPrefab()
    {
        // Resources.Load returns null when nothing lives at the path.
        return Resources.Load<GameObject>(pathTip);
    }

}
