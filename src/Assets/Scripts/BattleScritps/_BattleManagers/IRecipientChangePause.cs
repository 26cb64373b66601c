/// <summary>
/// Получатель переключения паузы
/// </summary>
public interface IRecipientChangePause
{
    void OnPauseTime();
    void OnPlayTime();
}
