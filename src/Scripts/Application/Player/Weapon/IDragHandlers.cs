/// <summary>
/// Обьект, который может тащить оружие-перетаскивание
/// </summary>
public interface IDragHandlers
{
    bool Dragable { get; }
    void OnBeginDrag(DragWeapon weapon);
}
