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

    /// <summary>
    /// A fisher at <paramref name="position"/> with a ThrowFishingRod: its hook (off, frozen, a small collider, a forward impulse,
    /// a magnet to the ground, a one-slot inventory) hangs on a pivot 0.5 up; the line's paths forward and back, their alignment
    /// and the rod line between them; a MoveTask pulls the hook back into the fisher's own one-slot inventory. Its state
    /// reaches the character's animator; the action's animator controllers come from Resources "FisherController" and "RodController".
    /// </summary>
    public static GameAction.ThrowFishingRod Fisher(Vector3 position)
    {
        GameObject fisher = Inactive("Fisher", position);
        var character = Child(fisher, "Mesh").AddComponent<Animator>();
        var rod = Child(fisher, "Rod").AddComponent<Animator>();
        GameObject pivot = Child(fisher, "PivotHook");
        pivot.transform.localPosition = new Vector3(0, 0.5f, 0);
        GameObject hookObject = Child(fisher, "Hook");
        hookObject.AddComponent<SphereCollider>().radius = 0.1f;
        hookObject.GetComponent<SphereCollider>().enabled = false;
        hookObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        var magnet = hookObject.AddComponent<MagnetToGround>();
        magnet.enabled = false;
        var hook = Add<Hook>(hookObject, "addForce", Add<AddForce>(hookObject, "force", new Vector3(0, 0, 15)), "magnet", magnet);
        hook.enabled = false;
        var hookInventory = Add<Character3DInventory>(hookObject, "pointsSlotForItem", new[] { Child(hookObject, "Slot").transform });
        var inventory = Add<Character3DInventory>(fisher, "pointsSlotForItem", new[] { Child(fisher, "Slot").transform });
        var back = Add<MoveTask>(Child(fisher, "HookBack"), "speed", 8f, "valueCompletedAction", 0.3f);
        back.enabled = false;
        var forward = Add<GenerateLinePathToTarget>(fisher, "pivot", pivot.transform, "target", hookObject.transform);
        var backward = Add<GenerateLinePathToTarget>(fisher, "pivot", pivot.transform, "target", hookObject.transform);
        var line = Add<PathLineRod>(fisher, "sourceFirstPath", forward, "sourceSecondPath", backward);
        var alignment = Add<AlignmentPath>(fisher, "sourcePath", line);
        forward.enabled = backward.enabled = alignment.enabled = false;
        var anim = Add<Torvalio.AnimatorsController.AnimationBySetInteger>(fisher, "animators", new[] { character });
        anim.enabled = false;
        var action = Action<GameAction.ThrowFishingRod>(fisher, "animatorCharacter", character, "animatorItem", rod,
            "animatorForActionCharacter", Resources.Load<RuntimeAnimatorController>("FisherController"),
            "animatorForActionItem", Resources.Load<RuntimeAnimatorController>("RodController"), "animationControllerCharacter", anim,
            "pathForward", forward, "pathBack", backward, "pathAllignment", alignment, "taskMoveHookBack", back,
            "hookInventory", hookInventory, "characterInventory", inventory, "hook", hook, "pivotHook", pivot.transform,
            "timeStartingThrow", 0.3f, "timeStartingAttraction", 0.3f, "timeAction", 20f, "minDistance", 20f);
        Set(anim, "sourceBehaviour", action);
        fisher.SetActive(true);
        return action;
    }
}
