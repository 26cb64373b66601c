/// <summary>
/// Item kinds, candy or detail, and where an item currently is.
/// </summary>
public enum TypeBehaviourItem
{
    Candy,
    Detail
}

public enum StateItem
{
    onLocation,
    dragablePlayer,
    fly,
    inEnemy,
    inActionProcess,
    inWorkShop,
    free,
    inPlayer
}
