/// <summary>
/// Виды гномов: имена называют префабы
/// </summary>
public enum TypeBehaviourGnomes
{
    Gnome_Simple_Normal,
    Gnome_Invisable_Painter
}

public enum TypeMissionOfGnome
{
    Simple,
    DestroyMechanisms,
    TapResistance,
    ElectricityResistance,
    MoreGnomes
}
