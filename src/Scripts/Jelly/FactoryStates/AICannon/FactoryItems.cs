/// <summary>
/// Завод: состояние завода (AICannonJellyState) и цвет желе, с которым он работает
/// </summary>
public class FactoryItems : AICannonJellyState
{
    public JellyColor Color { get; set; }

    public new FactoryState GetState()
    {
        return State;
    }

    /// <summary>
    /// Следующий нужный цвет из очереди цветов заводов
    /// </summary>
    public void ChangeColorToNextFromQueue()
    {
        Color = JellyColorSpawnList.GetNextColorForFactory();
    }
}
