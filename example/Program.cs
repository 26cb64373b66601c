// The start: plays the host's part and runs the game's flow from the main menu.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "gnomes-playerprefs.json");
        Host.Build(prefs);
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("scene: " + to.name);
        bool entered = false;
        LevelLoader.OnCompleteEnterToLevel += () => entered = true;

        Console.WriteLine(PlayerPrefs.HasKey("KeySavePlayerData") ? "profile: read back from " + prefs : "profile: new");
        Engine.LoadScene("MainMenu");
        Engine.Run(1f);
        LevelLoader.LoadLevelsMap();
        if (!Engine.Run(() => entered, 10f))
        {
            Console.WriteLine("the level map was not entered");
            return 1;
        }
        PlayerProgress progress = GameDataManager.GetPlayerProgress();
        Console.WriteLine($"profile: candies {progress.countCandys}, level {progress.LevelPlayer}, language {progress.language}");
        Engine.Stop();
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }
}
