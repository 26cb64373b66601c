/// <summary>
/// Теги обьектов: ToString() - имя тега
/// </summary>
public enum TypeTags
{
    Enemy,
    Flask,
    Item,
    Mechanism
}

/// <summary>
/// Слои обьектов: номер значения - номер слоя
/// </summary>
public enum TypeLayer
{
    Ragdool = 8
}
