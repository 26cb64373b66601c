/// <summary>
/// Phases of a boss, from flying through its action cycle to death.
/// </summary>
public enum BossState
{
    Fly,
    MoveDown,
    StartingAction,
    LoopAction,
    EndingAction,
    MoveUp,
    Death
}
