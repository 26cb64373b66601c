/// <summary>
/// Which clock a timed behaviour follows. In MyYield, game time stops on pause and real time
/// ignores time scale.
/// </summary>
public enum TypeTime
{
    ApplicationTime,
    GameTime,
    RealTime
}
