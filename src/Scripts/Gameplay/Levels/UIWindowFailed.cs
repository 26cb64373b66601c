/// <summary>
/// Окно поражения: уровень засчитывается без звезд
/// </summary>
public class UIWindowFailed : UIBattleComplete
{
    protected override void AddResultCompletedLevel()
    {
        GameDataManager.AddResultCompletedLevel(0);
    }
}
