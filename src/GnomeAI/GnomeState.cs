/// <summary>
/// Состояния гнома: номер состояния передается аниматору
/// </summary>
public enum GnomeState
{
    /// <summary>
    /// Values are numbered from zero in declaration order, Idle 0 to TouchGroundFromFly 22, so
    /// inserting or reordering shifts every later number.
    /// </summary>
    Idle,
    Move,
    MoveWithCandy,
    MoveWithCart,
    Fly,
    FlyWithItem,
    FlyWithBalls,
    Dragable,
    Death,
    StartStun,
    LoopStun,
    ExitStun,
    StartShock,
    LoopShock,
    ExitShok,
    Fear,
    Retention,
    Reborn,
    Action,
    BlockedShield,
    CaramelFreez,
    ConvertedInPig,
    TouchGroundFromFly
}
