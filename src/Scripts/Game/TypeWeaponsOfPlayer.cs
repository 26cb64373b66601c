/// <summary>
/// Оружие игрока: имена называют префабы
/// </summary>
public enum TypeWeaponsOfPlayer
{
    Electrisity_PC,
    Electrisity_Mobile,
    StunWeapon,
    ThrowEnemyWeapon,
    TeslaTotemWeapon,
    MultiTeslaTotemWeapon,
    ElectrisityMulti,
    DragWeapon
}
