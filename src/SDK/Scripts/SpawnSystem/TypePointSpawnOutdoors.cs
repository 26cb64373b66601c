/// <summary>
/// Spawn points outdoors, either fixed or chosen at random from one side.
/// </summary>
public enum TypePointSpawnOutdoors
{
    LeftRoundDoor,
    LeftHole,
    CentralDoor,
    RightRoundDoor,
    RightHole,
    Random,
    RandomLeft,
    RandomRight
}
