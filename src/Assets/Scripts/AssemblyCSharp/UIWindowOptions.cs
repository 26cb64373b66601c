/// <summary>
/// Окно настроек
/// </summary>
public class UIWindowOptions : UIWindowDialog
{
}
