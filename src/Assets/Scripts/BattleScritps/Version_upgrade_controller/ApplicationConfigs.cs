/// <summary>
/// Настройки приложения
/// </summary>
public static class ApplicationConfigs
{
    /// <summary>
    /// Версия формата данных приложения: 1 - механизмы игрока хранятся как mechanisms (PlayerProgress.UpgradeFormatData)
    /// </summary>
    public static int version = 1;
}
