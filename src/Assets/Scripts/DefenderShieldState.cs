/// <summary>
/// Phases of a defender's shield: ready, enabled, and reloading.
/// </summary>
public enum DefenderShieldState
{
    Ready,
    Enabled,
    Reload
}
