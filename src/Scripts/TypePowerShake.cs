/// <summary>
/// Shake strengths, from very small to big.
/// </summary>
public enum TypePowerShake
{
    VerySmall,
    Small,
    Medium,
    Big
}
