// The host's part for the start's flow: the battle scenes as the other builders make them, with candy thieves at a
// location with doors, a tap that hurts (handed in before the battle's own, as Resources serve the first), and the workshop offering the chosen mechanisms as towers shooting homing
// projectiles. Built from the game's own classes; no game logic lives here.
using Impacts;
using Mechanism;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Host
{
    /// <summary>The whole game for the start, PlayerPrefs kept in <paramref name="prefsFile"/>.</summary>
    public static void Flow(string prefsFile)
    {
        Build(prefsFile);
        GameObject thief = GnomeThiefPrefab();
        GnomeDeathFx(thief);
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", thief);

        GameObject tap = Engine.CreatePrefab("StunWeapon");
        Add<SourceImpactsDamage>(tap, "valueChangeHp", -10f, "typeFxAfterApplyImpact", TypeParticleSystem.ShokWaveAtStun);
        Set(tap.AddComponent<TapWeapon>(), "mask", (LayerMask)1);
        Engine.AddResource("TypeWeaponsOfPlayer/StunWeapon", tap);
        BattleScenes();

        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex < 1 || scene.buildIndex > 6)
            {
                return;
            }
            Location();
            BasicTutorial();
            StarAwards();
            var grid = new GameObject("GridSystem").AddComponent<GridSystem>();
            Set(grid, "sizeGrid", 3);
            Set(grid, "radiusCell", 2f);
            Set(grid, "maskBlockedCell", (LayerMask)(1 << 9));
            grid.CreteGridFromCells();
            TypeBehaviourMechanism[] chosen = GameDataManager.SelectionTypesMechanisms;
            if (chosen.Length > 0)
            {
                foreach (TypeBehaviourMechanism type in chosen)
                {
                    Engine.AddResource("TypeBehaviourMechanism/" + type, Tower(type));
                }
                JellyWorkshop(chosen);
                Object.DestroyImmediate(UIBattle.i.gameObject);                   // the battle brings its own HUD (UIDialogType/UIBattle)
            }
        };
    }

    /// <summary>The basic tutorial of the battle: after half a second, one step "touch the screen to go on", the game paused until then.</summary>
    static void BasicTutorial()
    {
        TutorialMessage();
        TutorialItems();
        var touch = TutorialStep<TutorialTochs>();
        Set(touch, "neededCountTochForExit", 1);
        var activator = TutorialActivator<TutorialActivatorForLevel>(0, (touch, Engine.CreatePrefab("TouchToGoOn")));
        Set(activator, "isBasicTutorial", true);
        Set(activator, "timeWaitActivation", 0.5f);
        Set(activator, "pauseControl", false);
        activator.gameObject.SetActive(true);
    }

    /// <summary>A mechanism as a tower: it turns to the nearest gnome within 10 metres and shoots a homing projectile.</summary>
    static GameObject Tower(TypeBehaviourMechanism type)
    {
        GameObject tower = Engine.CreatePrefab(type.ToString());
        tower.AddComponent<BoxCollider>();
        tower.AddComponent<ImpactReceived>();
        tower.AddComponent<ReceivedImpactMechanism>();
        var look = Add<MoveTask>(tower, "speed", 0f, "valueCompletedAction", 100f);
        ProjectileHoming projectile = ProjectilePrefab<ProjectileHoming>(10f);
        Set(projectile, "typeFxAfterApplyImpact", TypeParticleSystem.ShokWaveAtStun);
        Set(projectile.GetComponent<SourceImpactsDamage>(), "typeFxAfterApplyImpact", TypeParticleSystem.ShokWaveAtStun);
        Add<AiTowerToEnemyProjectile>(tower, "strategySearchTargets", SearchGnomes(tower, 10f), "baseTransformBehaviour", look,
            "projectilePrefab", projectile, "timeAttack", 0.3f, "timeReload", 1f);
        return tower;
    }

    /// <summary>The battle's stars for 1, 2 and 3 of the location's 3 candies, each star giving candies and experience.</summary>
    static void StarAwards()
    {
        AwardOptions award = Awards();
        StarOptions[] stars = { award._1_Star, award._2_Star, award._3_Star };
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].neededCandys = i + 1;
        }
        Set(GameDataManager.GetBattleOptions(), "award", award);
    }
}
