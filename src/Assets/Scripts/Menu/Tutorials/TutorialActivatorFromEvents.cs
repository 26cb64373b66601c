/*
 * Shows one-off tutorial prefabs in reaction to game events and scene entries. Awake indexes the
 * Inspector tutorials by idTutorial and records every loaded scene. When the level loader reports
 * a finished entry, the last scene's name picks which tutorial to try. Events from combo, energy,
 * detail spawning and mechanism building each map to a fixed id, and several handlers unsubscribe
 * themselves after their first use. A tutorial shows only while its completion fact is unset, and
 * showing it sets that fact at once, so a later trigger for the same id does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Torvalio.Localization;
using UnityEngine.SceneManagement;
public class TutorialActivatorFromEvents : MonoBehaviour
{
    [SerializeField] Tutorial[] tutors = new Tutorial[0];
    Scene lastLoadedScene;
    /// <summary>
    /// Counts placement changes; a byte is enough because the count is reset at 2.
    /// </summary>
    byte countChangePlace = 0;
    [SerializeField] Tutorial tutorRatingForGame = default;
    Dictionary<int, Tutorial> dictTutors;
    [SerializeField] TranslatableStringSelector textWindowRateQuestion = default;
    [SerializeField] TranslatableStringSelector textWindowRateConfirm = default;
    [SerializeField] TranslatableStringSelector textButtonRateConfirm = default;

    [System.Serializable]
    public class Tutorial
    {
        public int idTutorial;
        public GameObject prefabTutor;
        GameObject instance;
        public bool needShow
        {
            get
            {
                return !GameDataManager.CheckFactCompleteTutorial(idTutorial);
            }
        }

        /// <summary>
        /// The fact is saved as soon as the prefab is spawned, not when the player finishes it.
        /// </summary>
        public void Show()
        {
            instance = Instantiate(prefabTutor);
            GameDataManager.SetFactCompleteTutorial(idTutorial);
        }
        public void Show(GameObject target)
        {
            Show();
            // BroadcastMessage calls SetTarget on every component of the instance and its
            // children.
            instance.BroadcastMessage("SetTarget", target);
        }
    }

    private void Awake()
    {
        dictTutors = new Dictionary<int, Tutorial>();
        foreach (Tutorial tutor in tutors)
        {
            // Dictionary.Add throws on a repeated idTutorial, so ids in tutors must be unique.
            dictTutors.Add(tutor.idTutorial, tutor);
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
        LevelLoader.OnCompleteEnterToLevel += OnCompleteBuildScene;
    }

    void OnCompleteBuildScene()
    {
        // lastLoadedScene is set by OnSceneLoaded, so this relies on sceneLoaded having fired
        // before the level loader's completion event.
        string lastSceneName = lastLoadedScene.name;

        switch (lastSceneName)
        {
            case "SetupForBattle":
                // Branches are checked in order and only the first match shows. Any mechanism with
                // upgrade at least 1 gives id 11. Otherwise an upgradable mechanism gives id 10,
                // unless the previous scene index is 11. Otherwise any available mechanism gives
                // id 4, and otherwise id 3.
                if (GameDataManager.GetPlayerProgress().mechanisms.Any(a => a.upgrade  >= 1))
                {
                    OnEnterToSetupForBattleWithUpgradedMechanism();
                } else if (GameDataManager.CheackAnyMechanismAvailableForUpgrade() && LevelLoader.indexPreviousScene != 11)
                {
                    OnEnterToSetupForBattleWithReadyToUpgradedMechanism();
                }
                else if (GameDataManager.GetAvilableMechanism().Length > 0)
                {
                    OnEnterToSetupForBattleWithMechanism();
                } else
                {
                    OnEnterToSetupForBattle();
                }
                break;
            case "ShopUnlocks":
                if (GameDataManager.CheackAnyMechanismAvailableForUpgrade())
                {
                    OnEnterToShopMechanismsWithReadyUpgrade();
                } else
                {
                    OnEnterToShopMechanisms();
                }
                // Runs on every shop entry, whichever tutorial branch was taken.
                TryGiveCandys();
                break;
            case "4 MechanicalCity":
                ShowComicsLocation4();
                break;
            default:
                break;
        }
    }

    void EmptyMetod()
    { }

    void ShowComicsLocation4()
    {
    }

    void OnCloseComics()
    {
        
    }

    private void Start()
    {
        // Gameplay listeners are added in Start and removed in OnDestroy. Removing a handler that
        // already unsubscribed itself is a no-op for C# events.
        AddListenersOfScene();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteBuildScene;
        RemoveListenersOfScene();
    }

    void AddListenersOfScene()
    {
        ComboManager.OnChangeLevelComboEvent += OnChangeLevelComboEvent;
        EnergyManager.OnEnergyLow += OnLowEnergy;
        Detail.OnSpawnPartMechanism += OnSpawnPartMechanism;
        UIBuildMechanisms.OnEnter += OnStartBuildingMechanisms;
        SystemBuildMechanism.OnEnter += OnStartSelectPlaceMechanism;
        ManagerSelectFreeCellOnGrid.OnChangePlace += OnChangeSelectedMechanismPlace;
    }

    void RemoveListenersOfScene()
    {
        ComboManager.OnChangeLevelComboEvent -= OnChangeLevelComboEvent;
        EnergyManager.OnEnergyLow -= OnLowEnergy;
        Detail.OnSpawnPartMechanism -= OnSpawnPartMechanism;
        UIBuildMechanisms.OnEnter -= OnStartBuildingMechanisms;
        SystemBuildMechanism.OnEnter -= OnStartSelectPlaceMechanism;
        ManagerSelectFreeCellOnGrid.OnChangePlace -= OnChangeSelectedMechanismPlace;
    }

    private void OnChangeSelectedMechanismPlace( Vector3 obj )
    {
        countChangePlace++;
        // Example: the first place change makes the count 1. The second makes it 2, shows id 7,
        // resets the count and stops listening.
        if (countChangePlace >= 2)
        {
            TryInstanceUI(7);
            countChangePlace = 0;
            ManagerSelectFreeCellOnGrid.OnChangePlace -= OnChangeSelectedMechanismPlace;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode arg1)
    {
        lastLoadedScene = scene;
    }

    void OnChangeLevelComboEvent( int val )
    {
        // Only a combo level of exactly 2 triggers; other values keep the handler subscribed.
        if( val == 2 )
        {
            ComboManager.OnChangeLevelComboEvent -= OnChangeLevelComboEvent;
            TryInstanceUI(0);
        }
    }

    void OnLowEnergy()
    {
        EnergyManager.OnEnergyLow -= OnLowEnergy;
        TryInstanceUI(1);
    }

    void OnSpawnPartMechanism( GameObject part )
    {
        Detail.OnSpawnPartMechanism -= OnSpawnPartMechanism;
        TryInstanceUI(2, part);
    }

    void OnEnterToSetupForBattle()
    {
        TryInstanceUI(3);
    }

    void OnEnterToSetupForBattleWithMechanism()
    {
        TryInstanceUI(4);
    }

    void OnEnterToSetupForBattleWithReadyToUpgradedMechanism()
    {
        TryInstanceUI(10);
    }

    void OnEnterToSetupForBattleWithUpgradedMechanism()
    {
        TryInstanceUI(11);
    }

    void OnEnterToShopMechanisms()
    {
        TryInstanceUI(5);
    }

    void OnEnterToShopMechanismsWithReadyUpgrade()
    {
        TryInstanceUI(12);
    }

    /// <summary>
    /// Stays subscribed, so it calls TryInstanceUI on every entry; only needShow keeps the tutorial
    /// from repeating.
    /// </summary>
    void OnStartBuildingMechanisms()
    {
        TryInstanceUI(6);
    }

    void OnStartSelectPlaceMechanism()
    {
        SystemBuildMechanism.OnEnter -= OnStartSelectPlaceMechanism;
        TryInstanceUI(9);
    }

    void TryInstanceUI(int indexUI)
    {
        // indexUI is used as an idTutorial key, not an array position. An id missing from tutors
        // makes the indexer throw KeyNotFoundException.
        if (dictTutors[indexUI].needShow)
        {
            dictTutors[indexUI].Show();
        }
    }

    void TryInstanceUI(int indexUI, GameObject target )
    {
        if (dictTutors[indexUI].needShow)
        {
            dictTutors[indexUI].Show(target);
        }
    }

    void TryGiveCandys()
    {
        // Runs once: id 201 is checked here and marked below, independently of dictTutors.
        if (!GameDataManager.CheckFactCompleteTutorial(201))
        {
            int countCandyCur = GameDataManager.CountCandys;
            // Needs at least one unlocked mechanism, since Min throws on an empty sequence.
            int countCandyNeed = GameDataManager.GetBalanceOptions().GetBattleOptions().mechanismsOptions.mechanisms.Where(a => a.locked == false).Min(a => a.CostCandys);
            // Example: owning 3 candies with a cheapest cost of 10 gives 7, topping the balance up
            // to 10. Owning 12 gives -2, so nothing is added.
            int countCandyGive = countCandyNeed - countCandyCur;

            if (countCandyGive > 0)
            {
                GameDataManager.CountCandys += countCandyGive;
            }
            GameDataManager.SetFactCompleteTutorial(201);
        }
    }
}
