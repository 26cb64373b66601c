/*
 * Builds the battle scene's component set in Awake: one battle controller chosen by boss and
 * tutorial state, then jelly colours, the scene object registry, functional groups, the FX pool
 * and location saving. After the level is entered, it unsubscribes and creates the mechanism build
 * dialog if any mechanism types are selected.
 */
using UnityEngine;

public class BattleScriptsInstance : MonoBehaviour {
    private bool firstCompleteLoad = true;
    private void Awake () {
        bool isReadyPopupBuildMinerBoss = GameDataManager.GetBalanceOptions().CheckReadyGiveBossOfLocation(LevelLoader.indexSelectedLocation);

        // Counts as a boss level only when location index 5 is ready to give its boss; this check
        // takes precedence over the tutorial check.
        bool isBossLevel = isReadyPopupBuildMinerBoss && LevelLoader.indexSelectedLocation == 5;


        bool isTutorial   = GameDataManager.GetIndexBasicTutorial() == 0;
        
        if (isBossLevel) {
            gameObject.AddComponent<BattleControllerBoss6>();
        } else
        
        if (isTutorial) {
            gameObject.AddComponent<BattleControllerMinCandy>();
        } else {
            gameObject.AddComponent<BattleControllerOveral>();
        }

        gameObject.AddComponent<JellyColorSpawnList>          ();

        Torvalio.RegistrGameObjects.ObjectsOfScene.Init();
        gameObject.AddComponent<BattleFunctionalGroups>       ();
        BuilderFXAsPool.InitIfNeeded();
        gameObject.AddComponent<SaveDetailsOnLocation>        ();


    }

    private void Start() {
        LevelLoader.OnCompleteEnterToLevel += OnCompleteEnterToLevel;
    }

    private void OnCompleteEnterToLevel() {
        // Unsubscribes first so the dialog is created at most once per instance.
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteEnterToLevel;
        if (GameDataManager.SelectionTypesMechanisms.Length > 0)
            BuilderFromResources.MakePrefabByType<UIDialogType>(UIDialogType.MechanismBuildController, 0);

    }
}
