/// <summary>
/// Lists the kinds of award, from candy and spins to mechanisms and details.
/// </summary>
public enum TypeAward
{
    Candy,
    Spin,
    Mechanism,
    Details,
    ActualMechanism
}
