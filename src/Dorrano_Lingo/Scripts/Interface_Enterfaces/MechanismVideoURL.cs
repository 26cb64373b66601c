/// <summary>
/// Maps each mechanism behaviour type to the relative path of its preview clip, an .mp4 file in the
/// MechanismPreview folder, using one string literal per case. Nothing here loads or checks the
/// file, and the caller decides how the path is resolved. Cases are grouped by mechanism family
/// (traps, nougat, towers, cannons, fan, candies, swipes and teleport), but the grouping has no
/// effect on the result.
/// </summary>
public static class MechanismVideoURL
{
    public static string GetPathToFile(TypeBehaviourMechanism typeMech)
    {
        switch (typeMech)
        {
            case TypeBehaviourMechanism.TrapSpring:
                return "MechanismPreview/TrapSpring.mp4";
            case TypeBehaviourMechanism.TrapStun:
                return "MechanismPreview/TrapStun.mp4";
            case TypeBehaviourMechanism.TrapScarecrow:
                return "MechanismPreview/TrapScarecrow.mp4";
            case TypeBehaviourMechanism.TrapCage:
                return "MechanismPreview/TrapCage.mp4";
            case TypeBehaviourMechanism.TrapAddForceMass:
                return "MechanismPreview/TrapAddForceMass.mp4";
            case TypeBehaviourMechanism.TrapAddForceBack:
                return "MechanismPreview/TrapAddForceBack.mp4";
            case TypeBehaviourMechanism.TrapElectro:
                return "MechanismPreview/TrapElectro.mp4";

            case TypeBehaviourMechanism.StickyNougat:
                return "MechanismPreview/StickyNougat.mp4";

            case TypeBehaviourMechanism.TowerCaramelProjectile:
                return "MechanismPreview/TowerCaramelProjectile.mp4";
            case TypeBehaviourMechanism.TowerCaramelMass:
                return "MechanismPreview/TowerCaramelMass.mp4";
            case TypeBehaviourMechanism.TowerSlowProjectile:
                return "MechanismPreview/TowerSlowProjectile.mp4";
            case TypeBehaviourMechanism.TowerFireMass:
                return "MechanismPreview/TowerFireMass.mp4";
            case TypeBehaviourMechanism.TowerStunProjectile:
                return "MechanismPreview/TowerStunProjectile.mp4";

            case TypeBehaviourMechanism.CannonElectroProjectile:
                return "MechanismPreview/CannonElectroProjectile.mp4";
            // The clip file here is spelled CannonElectroRay while the enum member is
            // CannonElectoRay. Each path is typed out by hand rather than built from the member's
            // name, so renaming a member or a clip means editing its literal.
            case TypeBehaviourMechanism.CannonElectoRay:
                return "MechanismPreview/CannonElectroRay.mp4";
            case TypeBehaviourMechanism.CannonCandy:
                return "MechanismPreview/CannonCandy.mp4";

            case TypeBehaviourMechanism.Fan:
                return "MechanismPreview/Fan.mp4";

            case TypeBehaviourMechanism.CandyElectroBomb:
                return "MechanismPreview/CandyElectroBomb.mp4";
            case TypeBehaviourMechanism.CandyFireBomb:
                return "MechanismPreview/CandyFireBomb.mp4";
            case TypeBehaviourMechanism.CandyGazBomb:
                return "MechanismPreview/CandyGazBomb.mp4";
            case TypeBehaviourMechanism.CandyStunBomb:
                return "MechanismPreview/CandyStunBomb.mp4";
            case TypeBehaviourMechanism.CandyScareMover:
                return "MechanismPreview/CandyScareMover.mp4";
            case TypeBehaviourMechanism.CandyRocket:
                return "MechanismPreview/CandyRocket.mp4";

            case TypeBehaviourMechanism.SwipeElectro:
                return "MechanismPreview/SwipeElectro.mp4";
            case TypeBehaviourMechanism.SwipeFire:
                return "MechanismPreview/SwipeFire.mp4";
            case TypeBehaviourMechanism.SwipeBomb:
                return "MechanismPreview/SwipeBomb.mp4";
            case TypeBehaviourMechanism.SwipeSlow:
                return "MechanismPreview/SwipeSlow.mp4";

            case TypeBehaviourMechanism.Teleport:
                return "MechanismPreview/Teleport.mp4";
        }
        // Any value with no case, including a member added to the enum later, falls through to
        // string.Empty instead of throwing. A missing mapping therefore shows up only as an empty
        // path for the caller.
        return string.Empty;
    }
}
