/// <summary>
/// Эффекты частиц: имена называют префабы, None - без эффекта
/// </summary>
public enum TypeParticleSystem
{
    None,
    FxInjury,
    FxMixJelly,
    ShokWaveAtStun,
    CaramelExplosionBase,
    FxBubbleDeath,
    FxSmokeDeath
}
