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

    private void Start()
    {
        ChangeColorToNextFromQueue();
        OnChange += OnChangeState;
    }

    /// <summary>
    /// Когда работа над продуктом окончена, завод берет следующий цвет из очереди
    /// </summary>
    private void OnChangeState(int state)
    {
        if ((FactoryState)state == FactoryState.Ending)
        {
            ChangeColorToNextFromQueue();
        }
    }

    /// <summary>
    /// Следующий нужный цвет из очереди цветов заводов
    /// </summary>
    public void ChangeColorToNextFromQueue()
    {
        Color = JellyColorSpawnList.GetNextColorForFactory();
    }
}
