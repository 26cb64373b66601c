/// <summary>
/// Tabs of the donate shop: candy and energy spins.
/// </summary>
public enum TypeTabInDonateShop
{
    Candy,
    EnergySpins
}
