/*
 * Creates candy objects from a prefab and tints each one by setting a texture tile index taken
 * from its jelly color. It either uses a given color and pose or picks a random color at the
 * origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CandyBuilder
{
    private static Dictionary<JellyColor, int> JellyColorToIndexTile;
    /// <summary>
    /// The static table maps each jelly color to a tile index in the candy texture; a color missing
    /// from it would make the lookup in InstanceWithCustomize throw.
    /// </summary>
    static CandyBuilder()
    {
        Dictionary<JellyColor, int> dict = new Dictionary<JellyColor, int>();
        dict.Add(JellyColor.blue, 4);
        dict.Add(JellyColor.red, 0);
        dict.Add(JellyColor.yellow, 1);
        dict.Add(JellyColor.magenta, 2);
        dict.Add(JellyColor.orange, 5);
        dict.Add(JellyColor.green, 3);
        dict.Add(JellyColor.black, 6);

        JellyColorToIndexTile = dict;
    }

    public static GameObject InstanceWithCustomize()
    {
        int lenghtJellyColors = Enum.GetNames(typeof(JellyColor)).Length;
        // Random.Range with int arguments excludes the upper bound, so this picks 0 to count-1;
        // the cast relies on the enum values running without gaps from zero.
        JellyColor typeColorItem = (JellyColor)UnityEngine.Random.Range(0, lenghtJellyColors);
        return InstanceWithCustomize(typeColorItem, Vector3.zero, Quaternion.identity);
    }
    public static GameObject InstanceWithCustomize(JellyColor typeColorItem, Vector3 position, Quaternion rotation)
    {
        GameObject instance = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, position, rotation);
        TextureOffset offset = instance.GetComponent<TextureOffset>();
        offset.SetTextureOffsetByIndex(JellyColorToIndexTile[typeColorItem]);
        return instance;
    }
}    
