/// <summary>
/// Виды механизмов: имена сохраняются и называют префабы и спрайты
/// </summary>
public enum TypeBehaviourMechanism
{
    /// <summary>
    /// Values count from zero in declaration order, so inserting a member shifts the number of
    /// every member after it.
    /// </summary>
    CandyElectroBomb,
    CandyFireBomb,
    CandyGazBomb,
    CandyRocket,
    CandyScareMover,
    CandyStunBomb,
    CannonCandy,
    CannonElectoRay,
    CannonElectroProjectile,
    Fan,
    StickyNougat,
    SwipeBomb,
    SwipeElectro,
    SwipeFire,
    SwipeSlow,
    Teleport,
    TowerCaramelMass,
    TowerCaramelProjectile,
    TowerFireMass,
    TowerSlowProjectile,
    TowerStunProjectile,
    TrapAddForceBack,
    TrapAddForceMass,
    TrapCage,
    TrapElectro,
    TrapScarecrow,
    TrapSpring,
    TrapStun
}

/// <summary>
/// Declares a single mission kind for mechanisms.
/// </summary>
public enum TypeMissionMechanism
{
    Simple
}
