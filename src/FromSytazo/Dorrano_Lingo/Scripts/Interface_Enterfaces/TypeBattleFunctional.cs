/// <summary>
/// Battle scene groups. The controller switches to the victory or failed window through them.
/// </summary>
public enum TypeBattleFunctional
{
    Battle,
    BattleUIMenu,
    BattleUIWindowVictory,
    BattleUIWindowFailed,
    BattleWorkShopRoom
}
