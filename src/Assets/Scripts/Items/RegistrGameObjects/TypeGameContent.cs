/// <summary>
/// Six categories of game content, from gnome enemies to bosses.
/// </summary>
public enum TypeGameContent
{
    GnomeEnemy,
    Item,
    Jelly,
    Mechanism,
    Fx,
    Boss
}
