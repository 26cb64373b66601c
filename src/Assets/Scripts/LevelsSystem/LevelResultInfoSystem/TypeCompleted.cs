/// <summary>
/// Progress of a level: locked, active, or already complete.
/// </summary>
public enum TypeCompleted
{
    Locked,
    Active,
    Complete
}
