/// <summary>
/// Воздействия на цель: имена служат и именами методов-получателей сообщений
/// </summary>
public enum NamesMetodImpactToEnemy
{
    ApplyDamage,
    ApplyHeal,
    ApplySpeedDown,
    ApplySpeedUp,
    ApplyStun,
    ApplyFreez,
    ApplyElectroShock,
    ApplyFly,
    ApplyFear,
    CancelFear,
    ApplyReplaceFromFan,
    ApplyToDragable,
    ApplyConvertToPig,
    ApplyImmunityBadEffects,
    ApplyImmunityGoodEffects,
    ApplyRemoveBadEffects,
    ApplyRemoveGoodEffects,
    ApplyConvertToAnotherContent,
    ApplyRetention,
    ApplyRagdool,
    Destroy,
    Injury
}
