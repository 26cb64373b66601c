/*
 * Hands out colors for new jellies and for the factory so that the two stay matched, using static
 * queues shared by every instance. When the factory picks a color, that color or its component
 * colors are queued as jelly demand. When a jelly is spawned without demand, its color is queued
 * as candy supply, or held for mixing when the factory only takes non-basic colors. Init, run from
 * Awake, clears the queues and loads the available color arrays from GameDataManager. It must run
 * before either GetNext method, because the random color properties index those arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class JellyColorSpawnList : MonoBehaviour
{
    /// <summary>
    /// Jelly colors the factory is waiting for. GetNextColorForJelly takes from the front of this
    /// queue before it picks any random color.
    /// </summary>
    private static List<JellyColor> listColorsNeededMakeJelly = new List<JellyColor>();
    /// <summary>
    /// Colors already spawned as jelly that the factory can use. GetNextColorForFactory takes from
    /// the front of this queue before it picks a random color.
    /// </summary>
    private static List<JellyColor> listColorsNeededMakeCandy = new List<JellyColor>();
    /// <summary>
    /// Basic jelly colors held until ColorsOptions can combine them into middle colors for the
    /// candy queue.
    /// </summary>
    private static List<JellyColor> listColorsWaitMix = new List<JellyColor>();

    /// <summary>
    /// Every jelly color ever handed out, read only by OnDestroy for its totals; Init and
    /// ResetRegistredColors never clear it, so it accumulates across them.
    /// </summary>
    [SerializeField] private static List<JellyColor> spawnedColors = new List<JellyColor>();
    private static JellyColor[] availableJellyColors;
    private static JellyColor[] availableFactoryColors;

    private static JellyColor RandomColorForFactory
    {
        get
        {
            // The int overload of Random.Range excludes its max, so the index covers the whole
            // array.
            return availableFactoryColors[Random.Range(0, availableFactoryColors.Length)];
        }
    }

    private static JellyColor RandomColorForJelly
    {
        get
        {
            return availableJellyColors[Random.Range(0, availableJellyColors.Length)];
        }
    }
    /// <summary>
    /// Logs how many red, yellow and blue jellies were spawned in total; other colors are not
    /// counted.
    /// </summary>
    private void OnDestroy()
    {
        var countRedInSpawnedColors = spawnedColors.Count(a => a == JellyColor.red);
        var countBlueInSpawnedColors = spawnedColors.Count(a => a == JellyColor.blue);
        var countYellowInSpawnedColors = spawnedColors.Count(a => a == JellyColor.yellow);

        Debug.Log(
            $"За все время было создано желе: Красных-{countRedInSpawnedColors}, Желтых-{countYellowInSpawnedColors}, Синих-{countBlueInSpawnedColors}");
    }
    /// <summary>
    /// Drops both cross-demand queues but keeps the colors waiting to mix and the spawn history.
    /// </summary>
    public static void ResetRegistredColors()
    {
        listColorsNeededMakeCandy.Clear();
        listColorsNeededMakeJelly.Clear();
    }
    public static void Init()
    {
        listColorsWaitMix.Clear();
        listColorsNeededMakeJelly.Clear();
        listColorsNeededMakeCandy.Clear();

        availableJellyColors = GameDataManager.availableColorsJelly;
        availableFactoryColors = GameDataManager.availableColorsFactory;
    }

    /// <summary>
    /// Every instance's Awake re-runs Init, so spawning a second instance resets the shared queues.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    public static JellyColor GetNextColorForJelly()
    {
        if (listColorsNeededMakeJelly.Count > 0)
        {
            // ElementAt(0) followed by Remove takes the front element, so the queue is served
            // first in, first out.
            var availableColor = listColorsNeededMakeJelly.ElementAt(0);
            listColorsNeededMakeJelly.Remove(availableColor);

            spawnedColors.Add(availableColor);
            return availableColor;
        }

        var randomColor = RandomColorForJelly;

        // True when none of the factory colors is basic, so a basic jelly cannot be used directly.
        // All also returns true for an empty array.
        bool needsMix = availableFactoryColors.All(a => !ColorsOptions.basicColors.Contains(a));
        bool isBad = ColorsOptions.basicColors.Contains(randomColor);
        // Example: the factory offers only mixed colors and the random pick is red, which is
        // basic. Red goes to the wait-mix list instead of the candy queue, and a later partner
        // color may convert it.
        if (needsMix && isBad)
        {
            listColorsWaitMix.Add(randomColor);
            RecalculateListColorsWaitMix();
        }
        else 
        {
            listColorsNeededMakeCandy.Add(randomColor);
        }
        
        spawnedColors.Add(randomColor);
        return randomColor;
    }

    public static JellyColor GetNextColorForFactory()
    {
        // Jellies that are already waiting are used up before the factory asks for anything new.
        if (listColorsNeededMakeCandy.Count > 0)
        {
            var availableColorForMakingCandy = listColorsNeededMakeCandy.ElementAt(0);
            listColorsNeededMakeCandy.Remove(availableColorForMakingCandy);

            return availableColorForMakingCandy;
        }

        var neededColor = RandomColorForFactory;

        // If the jelly spawner can make this color directly, one jelly of it is requested.
        // Otherwise each component color from ColorsOptions is requested, so the parts can be
        // spawned and mixed.
        if (availableJellyColors.Contains(neededColor))
        {
            listColorsNeededMakeJelly.Add(neededColor);

        }
        else
        {
            listColorsNeededMakeJelly.AddRange(ColorsOptions.GetComponentsColor(neededColor));
        }

        return neededColor;
    }

    private static void RecalculateListColorsWaitMix()
    {
        // Both lists are passed by ref, so ColorsOptions may move or replace entries in the wait
        // list and the candy queue.
        ColorsOptions.ConvertBaseColorsToMiddleColors(
                               ref listColorsWaitMix,
                               ref listColorsNeededMakeCandy);
    }

}
