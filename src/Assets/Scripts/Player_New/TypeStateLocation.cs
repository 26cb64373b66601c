/// <summary>
/// Состояние локации - открытая, закрытая (еще не пройден предыдущий уровень) или заблокированная
/// </summary>
public enum TypeStateLocation
{
    Opened,
    Closed,
    Locked
}
