/// <summary>
/// Names the states a jelly passes through, from flight and dragging to stun and death, plus three
/// behaviour kinds.
/// </summary>
public enum JellyState
{
    Fly,
    hitOnGround,
    mix,
    Dragable,
    MoveUp,
    MoveRight,
    MoveLeft,
    MoveDown,
    InFactory,
    EnterStun,
    LoopStun,
    ExitStun,
    electroShok,
    convertedRagdoll,
    ActionAtTarget,
    Death,
    Idle
}

public enum TypeBehaviourJelly
{
    JellySmall,
    JellyMedium,
    JellyHardcore
}
