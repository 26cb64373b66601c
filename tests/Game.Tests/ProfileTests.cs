/*
 * Checks that player progress is kept in PlayerPrefs and that game systems read it back correctly.
 * Wallet setters must raise change events and save. A stored old profile must be upgraded on first
 * boot, with the app version recorded. Battle balance must follow tutorial state, boss level or
 * player level, and owned mechanisms and upgrades must persist and change the cost. A won location
 * must hand out its rewards and open the next one. Each test calls Host.Build first, and most then
 * boot the main menu before touching GameDataManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    /// <summary>
    /// Reads the profile back through the same XML saver and key used for player data, so
    /// assertions check what was written to PlayerPrefs and not only the in-memory copy.
    /// </summary>
    static PlayerProgress Saved()
    {
        return new XMLSaverToPlayerPrefs<PlayerProgress>("KeySavePlayerData").Load();
    }

    /// <summary>
    /// The 0.1 second step lets the loaded scene run its start-up code before a test reads or
    /// changes progress.
    /// </summary>
    static void Boot()
    {
        Engine.LoadScene("MainMenu");
        Engine.Step(0.1f);
    }

    [Fact]
    public void B2_WalletChangesAreSavedAndAnnounced()
    {
        Host.Build();
        Boot();
        var seen = new List<string>();
        // Each handler is kept in a local so that the same delegate can be removed in the finally
        // block. The events are static and would otherwise keep adding to this list during later
        // tests.
        Action<int> candys = v => seen.Add("candys " + v), energy = v => seen.Add("energy " + v), spin = v => seen.Add("spin " + v), details = v => seen.Add("details " + v);
        GameDataManager.OnChangeCountCandys += candys;
        GameDataManager.OnChangeCountEnergy += energy;
        GameDataManager.OnChangeCountSpin += spin;
        GameDataManager.OnChangeCountPartMechanism += details;
        try
        {
            GameDataManager.CountCandys += 5;
            // Assigning the unchanged value must raise no event, since the expected list holds
            // only one candy entry.
            GameDataManager.CountCandys = GameDataManager.CountCandys;
            GameDataManager.CountEnergy = 3;
            GameDataManager.CountSpin = 2;
            // Detail events report the running total, so adding 4 and then 1 announces 4 and then
            // 5.
            GameDataManager.AddCountDetail(4);
            GameDataManager.AddCountDetail(1);
        }
        finally
        {
            GameDataManager.OnChangeCountCandys -= candys;
            GameDataManager.OnChangeCountEnergy -= energy;
            GameDataManager.OnChangeCountSpin -= spin;
            GameDataManager.OnChangeCountPartMechanism -= details;
        }
        // The candy event reads 15 after adding 5, so the booted wallet starts at 10 candies.
        Assert.Equal(new[] { "candys 15", "energy 3", "spin 2", "details 4", "details 5" }, seen);
        PlayerProgress saved = Saved();
        Assert.Equal((15, 3, 2, 5), (saved.countCandys, saved.countEnergy, saved.countSpin, saved.countDetails));
    }

    [Fact]
    public void B3_FirstRunOfThisVersionConvertsAnOldSaveAndRecordsTheVersion()
    {
        Host.Build();
        // The old profile is written before the first boot, so boot finds a save with no recorded
        // app version.
        var old = new PlayerProgress { avilableMechanism = new[] { TypeBehaviourMechanism.TrapCage }, mechanisms = new MechanisCraft[0] };
        new XMLSaverToPlayerPrefs<PlayerProgress>("KeySavePlayerData").Save(old);
        var steps = new List<(int, int)>();
        Action<int, int> onChange = (from, to) => steps.Add((from, to));
        VesionUpgradeController.onChangeAppVersion += onChange;
        try
        {
            Boot();
            // A missing version is reported as -1, and exactly one step to the current version is
            // expected.
            Assert.Equal(new[] { (-1, ApplicationConfigs.version) }, steps);
            Assert.Equal(ApplicationConfigs.version, PlayerPrefs.GetInt("KeySaveAppVersion"));
            Assert.True(GameDataManager.GetPlayerProgress().CheackExistMechanism(TypeBehaviourMechanism.TrapCage));

            // Storing version 0, reloading the scene and adding a fresh controller makes the
            // upgrade run again. The last reported step must then go from 0 to 1.
            PlayerPrefs.SetInt("KeySaveAppVersion", 0);
            Engine.LoadScene("MainMenu");
            new GameObject("upgrade").AddComponent<VesionUpgradeController>();
            Engine.Step(0.1f);
            Assert.Equal((0, 1), steps.Last());
        }
        finally
        {
            VesionUpgradeController.onChangeAppVersion -= onChange;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void B4_BattleBalanceFollowsTutorialThenBossThenPlayerLevel()
    {
        Host.Build();
        Boot();
        BalanceOptions balance = GameDataManager.GetBalanceOptions();
        // Until the basic tutorial is marked complete, battle options must be the first tutorial
        // balance, compared by reference.
        Assert.Same(balance.balancesOfTutorial[0], GameDataManager.GetBattleOptions());

        GameDataManager.SetFactCompleteBasicTutorial();
        GameDataManager.GetPlayerProgress().LevelPlayer = 3;
        Engine.LoadScene("MainMenu");
        // Levels count from 1 and the list counts from 0, so level 3 selects playerLevels[2]. The
        // scene is reloaded after each change so that the choice is made again.
        Assert.Same(balance.playerLevels[2].balanceOfBattle, GameDataManager.GetBattleOptions());

        GameDataManager.GetPlayerProgress().LevelPlayer = 10;
        Engine.LoadScene("MainMenu");
        // Level 10 must count as a boss level, and a boss level takes its options from the first
        // location instead of the level list.
        Assert.True(GameDataManager.isBosssLevel);
        Assert.Same(balance.locations[0].battleOptions, GameDataManager.GetBattleOptions());
    }

    [Fact]
    public void B5_OwnedMechanismsAndUpgradesAreSavedAndChangeTheCost()
    {
        Host.Build();
        Boot();
        BalanceMechanism balance = GameDataManager.GetMechanismByTypeBehaviour(TypeBehaviourMechanism.TowerStunProjectile);
        balance.costCandys = 30;
        balance.costCandysUpgrade = 50;
        // With no upgrade, the cost property returns costCandys.
        Assert.Equal(30, balance.CostCandys);

        GameDataManager.AddAvilableMechanism(TypeBehaviourMechanism.TowerStunProjectile);
        GameDataManager.GetPlayerProgress().SetUpgradeMechanism(TypeBehaviourMechanism.TowerStunProjectile, 1);
        GameDataManager.SaveUserData();
        // Saving and then reloading the balance makes the cost reflect the saved upgrade level, so
        // it switches to costCandysUpgrade.
        GameDataManager.GetBalanceOptions().TryLoad();

        PlayerProgress progress = GameDataManager.GetPlayerProgress();
        Assert.Equal(new[] { TypeBehaviourMechanism.TowerStunProjectile }, GameDataManager.GetAvilableMechanism());
        Assert.Equal(1, progress.GetUpgradeMechanism(TypeBehaviourMechanism.TowerStunProjectile));
        // A mechanism with no saved upgrade reads as level 0.
        Assert.Equal(0, progress.GetUpgradeMechanism(TypeBehaviourMechanism.TrapCage));
        Assert.Equal(50, balance.CostCandys);
    }

    [Fact]
    public void B6_VictoryGivesTheCandiesTheStarsTheirAwardExperienceTheLocationAwardAndOpensTheNextLocation()
    {
        Host.Build();
        Boot();
        GameDataManager.SetFactCompleteBasicTutorial();
        Engine.LoadScene("1 PentHouse");
        // The scene gets an award controller, 12 registered candies and a registered boss. The
        // boss is destroyed after one frame, and another frame runs before the victory window is
        // built.
        new GameObject("map").AddComponent<GiveAwardOfLocationController>();
        for (int i = 0; i < 12; i++)
        {
            new GameObject("candy").AddComponent<RegistryItem>();
        }
        var boss = new GameObject("boss");
        boss.AddComponent<RegistryBoss>();
        Engine.Step(0.1f);
        UnityEngine.Object.Destroy(boss);
        Engine.Step(0.1f);
        try
        {
            GameObject window = BuilderFromResources.MakePrefabByType(UIDialogType.UIWindiwVictory);
            Assert.True(Engine.Run(() => UnityEngine.Object.FindObjectOfType<UIShowAward>() != null, 3f));
            // The expected candy total is written as 10 + 12 + 10 = 32. The 12 equals the number
            // of candy items registered above.
            Assert.Equal(10 + 12 + 10, GameDataManager.CountCandys);
            Assert.Equal(2, window.GetComponentsInChildren<UnityEngine.UI.Toggle>().Count(star => star.isOn));

            // Space advances the window. The test then waits up to 3 seconds for the window to
            // become interactable before reading progress.
            Engine.PressKey(KeyCode.Space);
            Assert.True(Engine.Run(() => window.GetComponent<UIWindowVictory>().Interactable, 3f));
            PlayerProgress progress = GameDataManager.GetPlayerProgress();
            Assert.Equal((2, 20, 3), (progress.LevelPlayer, progress.Experience, progress.countDetails));
            Assert.True(GiveAwardOfLocationController.CheckAwardReceived());
            Assert.True(progress.CheckBossCompleted(0));
            Assert.Equal((TypeStateLocation.Opened, 1), (progress.GetLocationState(TypeLocation.Forest), LevelLoader.indexSelectedLocation));
            // The single saved star result minus one must equal the 2 stars shown, so the stored
            // value is 3.
            Assert.Equal(2, Saved().countStarsResults.Single() - 1);
            Assert.Equal(120, GameDataManager.GetExperienceByCountStars(2));
            Assert.True(GameDataManager.CheckNotReceivedAward(1));
            // Chance and maxCount are set by field name through Host.Set. The 20 calls together
            // must add between 21 and 39 candies.
            var award = new Award { chance = 100 };
            Host.Set(award, "type", TypeAward.Candy);
            Host.Set(award, "maxCount", 2);
            int candies = GameDataManager.CountCandys;
            for (int i = 0; i < 20; i++)
            {
                award.GiveAward();
            }
            Assert.InRange(GameDataManager.CountCandys - candies, 21, 39);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // indexSelectedLocation is static and victory moves it to 1, so it is reset to 0 for
            // other tests.
            LevelLoader.indexSelectedLocation = 0;
        }
    }
}
