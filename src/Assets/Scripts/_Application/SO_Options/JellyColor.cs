/// <summary>
/// Jelly colours, numbered implicitly from red as 0 to black as 6.
/// </summary>
public enum JellyColor
{
    red,
    yellow,
    blue,
    green,
    magenta,
    orange,
    black
}
