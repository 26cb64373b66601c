/// <summary>
/// Kinds of impact behaviour, and the damage types an impact can carry.
/// </summary>
public enum TypeImpactBehaviour
{
    ImpactAction,
    ImpactEffectChangeParamerts,
    ImpactEffectState
}

public enum TypeDamage
{
    electro,
    stun,
    colliderHit,
    fire,
    none
}
