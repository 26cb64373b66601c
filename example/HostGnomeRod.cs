// The host's part for the gnomes that move objects and fish with a rod: a mover of items to receivers and a fisher
// with its hook, paths and inventories, built from the game's own classes. No game logic lives here.
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// A gnome at <paramref name="position"/> with a MoveObj: it turns to its target (a still MoveTask) and moves it
    /// (a MoveTask child) to the nearest Mechanism-tagged receiver.
    /// </summary>
    public static GameAction.MoveObj ObjMover(Vector3 position)
    {
        GameObject gnome = Inactive("Mover", position);
        var rotate = Add<MoveTask>(gnome, "speed", 0f);
        rotate.enabled = false;
        var move = Add<MoveTask>(Child(gnome, "MoveItem"), "speed", 4f, "valueCompletedAction", 0.5f);
        move.enabled = false;
        var action = Action<GameAction.MoveObj>(gnome, "searthReceiversItem", SearchTags(gnome, TypeTags.Mechanism),
            "characterRotateTask", rotate, "moveTaskOfItem", move, "timeAction", 10f, "minDistance", 20f);
        gnome.SetActive(true);
        return action;
    }
}
