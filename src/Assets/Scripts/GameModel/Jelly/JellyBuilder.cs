/*
 * Creates a jelly from a color. Basic colors use the JellySmall prefab, middle colors JellyMedium
 * and black JellyHardcore, and any other color falls back to JellySmall.
 */
using System.Linq;
using UnityEngine;

public class JellyBuilder
{
    public static GameObject MakeByType(JellyColor typeColorItem, Vector3 position, Quaternion rotation, JellyState startState = JellyState.Fly)
    {
        TypeBehaviourJelly typeBehaviour = TypeBehaviourJelly.JellySmall;

        if (ColorsOptions.basicColors.Contains(typeColorItem))
        {
            typeBehaviour = TypeBehaviourJelly.JellySmall;
        }
        else if (ColorsOptions.middleColors.Contains(typeColorItem))
        {
            typeBehaviour = TypeBehaviourJelly.JellyMedium;
        }
        else if (typeColorItem == JellyColor.black)
        {
            typeBehaviour = TypeBehaviourJelly.JellyHardcore;
        }

        var gameObject = BuilderFromResources.MakePrefabByType(typeBehaviour, position, rotation);
        JellyBase behaviour = gameObject.GetComponent<JellyBase>();
        // On a JellyHardcore this write is ignored and Color stays black.
        behaviour.Color = typeColorItem;
        // With the default Fly nothing happens here, because the jelly already starts in Fly and
        // the setter acts only on change.
        behaviour.State = startState;

        return gameObject;
    }
}
