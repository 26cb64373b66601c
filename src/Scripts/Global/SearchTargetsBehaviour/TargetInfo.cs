/// <summary>
/// Найденная цель и её коэффициент силы.
/// </summary>
[System.Serializable]
public class TargetInfo
{
    public UnityEngine.GameObject target;
    /// <summary>
    /// The default is 1. The distance and angle weighting in SearchBase only lowers it, and never
    /// below 0.
    /// </summary>
    public float powerCoeff;

    public TargetInfo(UnityEngine.GameObject _target, float _powerCoeff = 1f)
    {
        target = _target;
        powerCoeff = _powerCoeff;
    }
}
