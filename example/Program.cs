// The start: plays the host's and the player's part (scenes, prefabs, frames, taps, button presses) and runs the game's
// main flow twice, the second run from the profile the first one saved.
using System;
using System.IO;
using System.Linq;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The profile file sits in the temp folder, so both runs in one process share it.
        string prefs = Path.Combine(Path.GetTempPath(), "gnomes-playerprefs.json");
        // Deleting it first makes run 1 start with no saved profile; run 2 then reads what run 1
        // saved.
        File.Delete(prefs);
        for (int run = 1; run <= 2; run++)
        {
            Console.WriteLine($"== run {run} ==");
            // The first failing run ends the program with 1, and the second run is not tried; 0
            // means both runs passed.
            if (!Play(prefs))
            {
                return 1;
            }
        }
        return 0;
    }

    static bool Play(string prefs)
    {
        Host.Flow(prefs);
        // The PlayerPrefs key only exists once a profile was loaded from the file, so run 1 prints
        // "new".
        Console.WriteLine(PlayerPrefs.HasKey("KeySavePlayerData") ? "profile: read back from " + prefs : "profile: new");
        Engine.LoadScene("MainMenu");
        Engine.Step(0.1f);
        Profile();
        Press(UnityEngine.Object.FindObjectOfType<UIMainMenu>(), "buttonPlay", "MainMenu: Play");
        // When Play leads anywhere but the level map, the scene entered is played as a battle, and
        // then the map is loaded directly.
        if (Entered() != "LevelMapNew")
        {
            Battle();
            Console.WriteLine("result window: no class in src leads from it to the map; LevelLoader.LoadLevelsMap() stands for the prefab's button");
            LevelLoader.LoadLevelsMap();
            Entered();
            Profile();
        }
        // With no mechanism owned, one is bought first so the setup screen can offer it.
        if (GameDataManager.GetAvilableMechanism().Count() == 0)
        {
            Shop();
        }
        Press(UnityEngine.Object.FindObjectOfType<UILevelMap>(), "buttonPlayGame", "LevelMapNew: Play");
        // A run fails if the map's Play does not reach the battle setup.
        if (Entered() != "SetupForBattle")
        {
            return false;
        }
        UIPreparingBattle setup = UnityEngine.Object.FindObjectOfType<UIPreparingBattle>();
        // Takes the first toggle under the setup's toggle parent; when there is none, the battle
        // starts with nothing chosen.
        Toggle mechanism = ((Transform)Host.Get(setup, "parentToggles")).GetComponentInChildren<Toggle>();
        if (mechanism != null)
        {
            mechanism.isOn = true;
            Console.WriteLine("SetupForBattle: chosen " + string.Join(", ", GameDataManager.SelectionTypesMechanisms));
        }
        Press(setup, "buttonPlay", "SetupForBattle: Play");
        Entered();
        // The result is true for victory, false for defeat and null when nothing was decided
        // within 60 s.
        bool? victory = Battle();
        if (victory == true)
        {
            Reward();
        }
        Console.WriteLine("result window: no class in src leads from it to the map; LevelLoader.LoadLevelsMap() stands for the prefab's button");
        LevelLoader.LoadLevelsMap();
        Entered();
        // The shop is visited again after every battle, so each run tries a second purchase.
        Shop();
        Press(UnityEngine.Object.FindObjectOfType<UILevelMap>(), "buttonExit", "LevelMapNew: Exit");
        Entered();
        Profile();
        Engine.Stop();
        // Exceptions recorded by the engine during the run fail it even when the battle was
        // decided.
        if (Engine.Exceptions.Count > 0)
        {
            Console.WriteLine("exceptions: " + string.Join("\n", Engine.Exceptions));
            return false;
        }
        // A lost battle still passes; only an undecided one fails.
        return victory != null;
    }

    /// <summary>From the level map to the shop: buys the offered mechanism when the candies allow, back to the map.</summary>
    static void Shop()
    {
        Press(UnityEngine.Object.FindObjectOfType<UILevelMap>(), "buttonGameShop", "LevelMapNew: Shop");
        Entered();
        UIMechanismShop shop = UnityEngine.Object.FindObjectOfType<UIMechanismShop>();
        Text name = (Text)Host.Get(shop, "textNameSelectedContent");
        // Presses Next at most three times while the shown name matches an owned mechanism; if the
        // first two offers are owned, it presses twice and buys the third, and after three presses
        // it buys whatever is shown.
        for (int next = 0; next < 3 && GameDataManager.GetAvilableMechanism().Any(owned => owned.ToString() == name.text); next++)
        {
            Press(shop, "buttonSelectNext", $"shop: {name.text} is owned, Next");
        }
        Console.WriteLine($"shop: {((Text)Host.Get(shop, "textNameSelectedContent")).text} for {((Text)Host.Get(shop, "textCostSelectedContent")).text} candies, {GameDataManager.CountCandys} in hand");
        Press(shop, "buttonBuySelectionContent", "shop: Buy");
        Console.WriteLine("shop: owned " + string.Join(", ", GameDataManager.GetAvilableMechanism()));
        Engine.Run(1f, 0.1f);
        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.3f, 0.1f);
        Press(shop, "button_CloseWindow", "shop: Close");
        Entered();
    }

    /// <summary>The battle: the workshop places the chosen mechanism, the player taps every other gnome, until the battle's controller decides.</summary>
    static bool? Battle()
    {
        Console.WriteLine($"battle: {BattleControllerBase.i.GetType().Name}, {ObjectsOfScene.GetCountCandyOnLocation()} candies on the location");
        // The workshop only exists in some battles; a tap just above its first slot, confirmed
        // with OK, places the mechanism, and 0.1 s lets it appear.
        if (UIBuildMechanisms.singeToneObject != null)
        {
            Transform slot = ((Transform[])Host.Get(UIBuildMechanisms.singeToneObject, "slotsPosition"))[0];
            Tap(slot.position + new Vector3(0, 0.5f, 0));
            UnityEngine.Object.FindObjectOfType<UIConfirmAction>()._buttonOk.onClick.Invoke();
            Engine.Run(0.1f);
            Mechanism.MechanismBase built = UnityEngine.Object.FindObjectOfType<Mechanism.MechanismBase>();
            Console.WriteLine($"workshop: {built.name} stands at {built.transform.position}");
        }
        // seen holds every gnome ever noticed, toTap the ones picked but not yet close, tapped
        // those touched, alive those not yet dead or gone, and shots every projectile already
        // logged.
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        var toTap = new System.Collections.Generic.List<GameObject>();
        var tapped = new System.Collections.Generic.HashSet<GameObject>();
        var alive = new System.Collections.Generic.HashSet<GameObject>();
        var shots = new System.Collections.Generic.HashSet<ProjectileHoming>();
        // Remembers the message whose Start was pressed, so each message instance is started only
        // once.
        UITutorialMessage started = null;
        // Up to 1200 steps of 0.05 s, and it stops early as soon as the battle-complete window
        // exists.
        for (float time = 0; time < 60f && UIBattleComplete.i == null; time += 0.05f)
        {
            UITutorialMessage message = UnityEngine.Object.FindObjectOfType<UITutorialMessage>();
            // Start is pressed only once the message is interactable; pressing earlier would be
            // missed and a later frame retries.
            if (message != null && message != started && message.Interactable)
            {
                started = message;
                Press(message, "buttonStart", "tutorial: its message, Start");
                Engine.Step(0.05f);
            }
            // While the touch step is up, each frame taps a fixed point until the step object goes
            // away.
            if (UnityEngine.Object.FindObjectOfType<TutorialTochs>() != null)
            {
                Tap(new Vector3(0, 0, -6));
                Console.WriteLine($"tutorial: touched the screen, {(UnityEngine.Object.FindObjectOfType<TutorialTochs>() == null ? "step done" : "step goes on")}, basic tutorial step {GameDataManager.GetIndexBasicTutorial()}");
            }
            foreach (ObjectInfo gnome in ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy))
            {
                if (seen.Add(gnome.obj))
                {
                    alive.Add(gnome.obj);
                    Console.WriteLine($"battle: a gnome comes at {gnome.obj.transform.position}");
                    // Only odd counts are picked: of gnomes A, B and C in order of arrival, A and
                    // C are tapped and B is left to the mechanism.
                    if (seen.Count % 2 == 1)
                    {
                        toTap.Add(gnome.obj);
                    }
                }
            }
            // A picked gnome is tapped once it is within 4.5 units of the origin; the array copy
            // lets the list change inside the loop, and destroyed gnomes are skipped.
            foreach (GameObject gnome in toTap.Where(g => g != null && Vector3.Distance(g.transform.position, Vector3.zero) < 4.5f).ToArray())
            {
                toTap.Remove(gnome);
                tapped.Add(gnome);
                Tap(gnome.transform.position + Vector3.up);
                Console.WriteLine($"battle: tapped a gnome at {gnome.transform.position}, {(gnome.GetComponent<DamageRecerver>().coeffHp <= 0 ? "it dies" : "it lives")}");
            }
            // HashSet.Add is true only for a new projectile, so each shot is printed once.
            foreach (ProjectileHoming shot in UnityEngine.Object.FindObjectsOfType<ProjectileHoming>().Where(shots.Add))
            {
                Console.WriteLine($"battle: the mechanism fires at a gnome, its projectile at {shot.transform.position}");
            }
            // Unity's null check is also true for destroyed objects, so a gnome leaves alive when
            // destroyed, inactive or at zero health.
            foreach (GameObject gnome in alive.Where(g => g == null || !g.activeInHierarchy || g.GetComponent<DamageRecerver>().coeffHp <= 0).ToArray())
            {
                alive.Remove(gnome);
                Console.WriteLine($"battle: a gnome {(tapped.Contains(gnome) ? "tapped" : "not tapped")} is {(gnome == null ? "gone" : "dead")}");
            }
            Engine.Step(0.05f);
        }
        bool done = UIBattleComplete.i != null;
        Console.WriteLine($"battle: {(done ? UIBattleComplete.i.GetType().Name : "not decided")}, {ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy, false).Length} gnomes left, {tapped.Count} tapped, {shots.Count} shots of the mechanism, {ObjectsOfScene.GetCountDestroyedCandys()} candies stolen, {ObjectsOfScene.GetCountCandyOnLocation()} left");
        Console.WriteLine(done ? $"battle: ended by {BattleControllerBase.i.GetType().Name}'s {(UIBattleComplete.i is UIWindowVictory ? "victory" : "failed")} rule" : "battle: not decided in 60 s");
        // Victory means the complete window is a UIWindowVictory; any other window counts as
        // defeat.
        return done ? UIBattleComplete.i is UIWindowVictory : (bool?)null;
    }

    static void Reward()
    {
        // Waits up to 5 s for the award window; stars are counted as the result window's toggles
        // that are on.
        bool shown = Engine.Run(() => UnityEngine.Object.FindObjectOfType<UIShowAward>() != null, 5f, 0.1f);
        int stars = UIBattleComplete.i.GetComponentsInChildren<Toggle>().Count(star => star.isOn);
        Console.WriteLine($"victory: {stars} stars, award shown {shown}, candies {GameDataManager.CountCandys}");
        Engine.PressKey(KeyCode.Space);
        // Space dismisses the award, then it waits up to 5 s for the result window to accept input
        // again.
        Engine.Run(() => UIBattleComplete.i.Interactable, 5f, 0.1f);
        Profile();
    }

    static void Press(object screen, string button, string what)
    {
        // The button field is read by name and its click handlers are invoked directly, with no
        // input events or raycasts.
        Console.WriteLine(what);
        ((Button)Host.Get(screen, button)).onClick.Invoke();
    }

    /// <summary>Waits for the scene change and the loading screen, then names the scene entered.</summary>
    static string Entered()
    {
        // Waits up to 10 s at 0.1 s steps; the scene name is returned even if the wait timed out.
        Engine.Run(() => !LevelLoader.isChangeActiveScene, 10f, 0.1f);
        string scene = SceneManager.GetActiveScene().name;
        Console.WriteLine("scene: " + scene);
        return scene;
    }

    /// <summary>A finger on the device (Android): its touch, and the mouse Unity simulates from it.</summary>
    static void Tap(Vector3 at)
    {
        Vector3 point = Engine.ScreenPointOf(at);
        // Began touch and mouse-down are set together, and the frames after them end the tap, 0.1
        // s in all.
        Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
        Engine.SetMouse(point, true);
        Engine.Step(0.05f);
        Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
        Engine.SetMouse(point, false);
        Engine.Step(0.05f);
        // Clearing the touches keeps the ended finger from being seen in later frames.
        Engine.SetTouches();
    }

    static void Profile()
    {
        // Prints the saved progress so that the two runs' profiles can be compared.
        PlayerProgress p = GameDataManager.GetPlayerProgress();
        Console.WriteLine($"profile: candies {p.countCandys}, mechanisms [{string.Join(", ", GameDataManager.GetAvilableMechanism())}], level {p.LevelPlayer}, "
            + $"experience {p.Experience}, details {p.countDetails}, basic tutorial step {p.indexStepBasicTutorial}, results (stars + 1) [{string.Join(" ", p.countStarsResults)}], "
            + $"location states [{string.Join(", ", p.locationStates)}], bosses completed [{string.Join(" ", p.bossCompleted)}], location progress {p.ProgressLocation:0.00}");
    }
}
