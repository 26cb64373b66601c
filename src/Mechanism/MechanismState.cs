/// <summary>
/// Состояния механизма: номер состояния передается аниматору
/// </summary>
public enum MechanismState
{
    ReadyForAttack,
    Attack,
    Reload,
    TransformToTarget,
    Off,
    Initiation,
    Deactivation
}

/// <summary>
/// Lets a component read and set a mechanism's state and destroy it.
/// </summary>
public interface IMechanismState
{
    MechanismState State { get; set; }
    void DestroyMe();
}

/// <summary>
/// Receives destroy and injury impacts, with a way to undo an injury.
/// </summary>
public interface IReceivedImpactMechanism
{
    void ApplyDestroy();
    void ApplyInjury();
    void ApplyRevertInjury();
}
