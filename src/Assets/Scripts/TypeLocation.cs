/// <summary>
/// Локации игры, номер значения - индекс локации
/// </summary>
public enum TypeLocation
{
    PentHouse,
    Forest,
    IceCanvas,
    Town,
    Castle,
    Caves
}
