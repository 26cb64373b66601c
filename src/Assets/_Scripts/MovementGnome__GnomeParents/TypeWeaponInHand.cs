/// <summary>
/// Which weapon is held in hand: a hammer or a broom.
/// </summary>
public enum TypeWeaponInHand
{
    Hammer,
    Broom
}
