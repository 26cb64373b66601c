/// <summary>
/// Two implicit values: FromFanSource is 0 and ToFanSource is 1.
/// </summary>
public enum TypeDirectionByTarget
{
    FromFanSource,
    ToFanSource
}
