/// <summary>
/// Боссы, номер значения - индекс локации босса
/// </summary>
public enum TypeBehaviourBoss
{
    Boss_1,
    Boss_2,
    Boss_3,
    Boss_4,
    Boss_5,
    Boss_6
}
