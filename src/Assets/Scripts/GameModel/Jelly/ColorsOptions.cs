/*
 * Maps jelly colors to their component colors and display colors, and holds the rules for mixing.
 * Blue, red and yellow are basic colors. Magenta, orange and green are middle colors, each made of
 * two basic ones. Black comes from any mix that has no recipe. JellyNormal calls
 * CheckCompatibilityColors before MixColors, JellyBuilder uses the basic and middle arrays to
 * choose a prefab, and two GameDataManager flags decide which kinds of mixes are allowed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ColorsOptions
{
    /// <summary>
    /// Recipes of the middle colors; a color without an entry counts as its own single component.
    /// </summary>
    static Dictionary<JellyColor, JellyColor[]> dictJellyColorToContainsColor = new Dictionary<JellyColor, JellyColor[]>()
    {
        {JellyColor.magenta, new JellyColor[]{JellyColor.blue, JellyColor.red } },
        {JellyColor.orange, new JellyColor[]{ JellyColor.yellow, JellyColor.red } },
        {JellyColor.green, new JellyColor[]{ JellyColor.yellow, JellyColor.blue } },
    };

    /// <summary>
    /// Display color for each JellyColor; a color missing here makes GetColorByTypeColor throw
    /// KeyNotFoundException.
    /// </summary>
    static Dictionary<JellyColor, Color> dictJellyColorToColor = new Dictionary<JellyColor, Color>()
    {
        {JellyColor.red,Color.red },
        {JellyColor.green,Color.green },
        {JellyColor.blue,Color.blue },
        {JellyColor.yellow,Color.yellow },
        {JellyColor.magenta,Color.magenta },
        {JellyColor.black,Color.black },
        {JellyColor.orange,new Color(1 ,0.44f, 0) },
    };

    public static JellyColor[] basicColors = new JellyColor[]
{JellyColor.blue,
JellyColor.red,
JellyColor.yellow
};

    public static JellyColor[] middleColors = new JellyColor[]
{JellyColor.magenta,
JellyColor.orange,
JellyColor.green
};

    /// <summary>
    /// Builds a new array on every read: blue, red, yellow, magenta, orange, green.
    /// </summary>
    public static JellyColor[] baseEndMiddleColors
    {
        get { return basicColors.Concat(middleColors).ToArray(); }
    }

    /// <summary>
    /// For example, orange gives {yellow, red} and blue gives {blue}.
    /// </summary>
    public static JellyColor[] GetComponentsColor(JellyColor targetColor)
    {
        if (dictJellyColorToContainsColor.ContainsKey(targetColor))
            return dictJellyColorToContainsColor[targetColor];
        else
            return new JellyColor[] { targetColor };
    }

    /// <summary>
    /// Needs at least two colors, because the first two are compared by index.
    /// </summary>
    public static bool CheckCompatibilityColors(params JellyColor[] colors)
    {
        // A black jelly never mixes.
        if (colors.Contains(JellyColor.black))
            return false;

        bool notEqualColor = colors[0] != colors[1];
        bool useAvailableAdvancedMixColors = GameDataManager.availableMiddleMixColors;
        bool useAdditionalFeatures = false;
        // When middle mixes are unlocked, any pair with at least one middle color passes, even two
        // equal middle colors; MixColors then returns black for such a pair, e.g. magenta with
        // magenta, or magenta with blue.
        if (useAvailableAdvancedMixColors)
        {
            bool twoMiddleColors = colors.All(a => middleColors.Contains(a));
            bool middleColorAndBasicColor = colors.Any(a => basicColors.Contains(a)) && colors.Any(a => middleColors.Contains(a));
            useAdditionalFeatures = middleColorAndBasicColor || twoMiddleColors;
        }

        bool useBasicColorsOnly = GameDataManager.availableBasicMixColors;
        bool availableBasicMix = false;
        // Basic mixes need two different basic colors, so red with red is refused.
        if (useBasicColorsOnly)
        {
            bool twoBasicColors = colors.All(a => basicColors.Contains(a));
            availableBasicMix = notEqualColor && twoBasicColors;
        }

        // Either unlocked rule is enough; with both flags off nothing mixes.
        return useAdditionalFeatures || availableBasicMix;
    }

    /// <summary>
    /// Recipes are checked in the order magenta, orange, green, so a set holding all three basic
    /// colors matches blue and red first and gives magenta.
    /// </summary>
    public static JellyColor MixColors(params JellyColor[] colors)
    {
        if (colors.Contains(JellyColor.blue) && colors.Contains(JellyColor.red))
        {
            //new result color
            return JellyColor.magenta;
        }
        if (colors.Contains(JellyColor.red) && colors.Contains(JellyColor.yellow))
        {
            //new result color
            return JellyColor.orange;
        }
        if (colors.Contains(JellyColor.yellow) && colors.Contains(JellyColor.blue))
        {
            //new result color
            return JellyColor.green;
        }
        if (colors.Any(a => middleColors.Contains(a)))
        {
            return JellyColor.black;
        }

        return JellyColor.black;
    }

    public static Color GetColorByTypeColor(JellyColor typeColor)
    {
        return dictJellyColorToColor[typeColor];
    }

    /// <summary>
    /// Greedily turns pairs of basic colors into middle colors in the order magenta, orange, green,
    /// removing each used pair and appending the result. Example: base [blue, red, red, yellow]
    /// first loses blue and red for magenta, leaving [red, yellow], then loses those for orange, so
    /// base ends empty and middle gains [magenta, orange].
    /// </summary>
    public static void ConvertBaseColorsToMiddleColors(ref List<JellyColor> _baseColors, ref List<JellyColor> _middleColors)
    {
        JellyColor[] baseColorsArray = _baseColors.ToArray();
        for (int i = 0; i < middleColors.Length; i++)
        {
            JellyColor middleColor = middleColors[i];
            var components = GetComponentsColor(middleColor);
            // Repeats while every component is still present, so two blues and two reds yield two
            // magentas.
            while (components.All(a => baseColorsArray.Contains(a)))
            {
                //Удаляем компоненты цвета из базовых цветов
                foreach (var color in components)
                {
                    // List.Remove takes out only the first match, so duplicates are used up one
                    // per mix.
                    _baseColors.Remove(color);
                }

                _middleColors.Add(middleColor);
                // Refreshes the snapshot so the loop condition sees the removed colors.
                baseColorsArray = _baseColors.ToArray();
            }
        }
    }

}
