/*
 * Controls a colored jelly that the player can drag and that mixes with other jellies it touches.
 * On the ground it walks to the nearest door, then to the nearest darkness point, where it is
 * destroyed. Two compatible jellies that touch are replaced by one jelly of the mixed color at
 * their midpoint, created in the mix state, plus a particle effect. Dragging lifts a walking jelly
 * into Dragable and holds it in front of the surface under the pointer. Releasing it drops it into
 * Fly.
 */
using UnityEngine;
using Torvalio;
using UnityEngine.EventSystems;

public class JellyNormal : JellyBase, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private SpriteRenderer _renderer;

    protected JellyColor color;

    public override JellyColor Color
    {
        get
        {
            return color;
        }

        set
        {
            color = value;
            // Also tints the sprite; a color without a display entry in ColorsOptions throws here.
            _renderer.color = ColorsOptions.GetColorByTypeColor(value);
        }
    }

    [SerializeField]
    private LayerMask maskDrag;
    /// <summary>
    /// Distance from the surface point toward the camera at which a dragged jelly is held.
    /// </summary>
    private readonly float replaceDistance = 3;

    [HideInInspector]
    public bool isCreateMixInstance;

    protected override void OnAnyColliderEnter(GameObject obj)
    {
        // The base ground-hit check runs for every contact; mixing is tried only with another
        // JellyNormal.
        base.OnAnyColliderEnter(obj);
        var otherContentJelly = obj.GetComponent<JellyNormal>();
        if (otherContentJelly != null)
        {
            TryMixTwoJelly(otherContentJelly);
        }
    }

    private void TryMixTwoJelly(JellyNormal otherJelly)
    {
        // Also refused when the other jelly already made a mix; a refusal is only logged.
        if (ColorsOptions.CheckCompatibilityColors(otherJelly.Color, Color) && !otherJelly.isCreateMixInstance)
        {
            MixTwoJelly(otherJelly, this);
        }
        else
        {
            Debug.Log("it is impossible to connect the color jelly");
        }
    }

    private void OnCompleteMoveToOutput()
    {
        StartMoveToDark();
    }

    private void StartMoveToDark()
    {
        var darknessPlace = LocationPath.i.GetNearesPointDarkness(transform.position);
        transformBehaviour.Setup(darknessPlace, OnCompletMoveToDark);
    }

    private void OnCompletMoveToDark()
    {
        Destroy(gameObject);
    }

    protected override void EnableBehaviourOnGround()
    {
        // Ground physics from the base, then a move to the nearest door; reaching it chains to the
        // darkness point and destruction.
        base.EnableBehaviourOnGround();
        var exitDoor = LocationPath.i.GetNearesPointDoor(transform.position);
        transformBehaviour.Setup(exitDoor, OnCompleteMoveToOutput);
    }

    private void MixTwoJelly(JellyNormal firstJelly, JellyNormal secondJelly)
    {
        var coloMix = ColorsOptions.MixColors(firstJelly.Color, secondJelly.Color);
        var mixPosition = Vector3.Lerp(firstJelly.transform.position, secondJelly.transform.position, 0.5f);
        var mixRotation = Quaternion.Lerp(firstJelly.transform.rotation, secondJelly.transform.rotation, 0.5f);

        // The new jelly starts in mix, so it stays frozen for 0.3 s before walking.
        JellyBuilder.MakeByType(coloMix, mixPosition, mixRotation, JellyState.mix);

        Destroy(firstJelly.gameObject);
        Destroy(secondJelly.gameObject);
        isCreateMixInstance = true;

        BuilderFXAsPool.MakeByType(TypeParticleSystem.FxMixJelly,
            ColorsOptions.GetColorByTypeColor(coloMix), mixPosition, mixRotation);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isMoveState)//jelly может перемещаться по factory, и игрок всё равно может взять jelly 
        {
            State = JellyState.Dragable;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (State == JellyState.InFactory)
            return;//запрещаю перемещать jelly.

        // Only a jelly taken by OnBeginDrag follows the pointer.
        if (State != JellyState.Dragable)
            return;

        Vector2 screenPosition = eventData.position;
        Vector3 cameraPosition = eventData.pressEventCamera.transform.position;
        Vector3 mousePosition = screenPosition.ScreenPointToWorldPoint(maskDrag).point;
        // Example: with the surface point at (0, 0, 0) and the camera at (0, 10, 0), the ray
        // points up and the jelly is placed at (0, 3, 0).
        Vector3 dirNormal = cameraPosition - mousePosition;

        Ray ray = new Ray(mousePosition, dirNormal);
        transform.position = ray.GetPoint(replaceDistance);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Releasing hands the jelly back to physics in Fly, so its next contact starts the
        // ground-hit sequence.
        if (State == JellyState.Dragable)
        {
            State = JellyState.Fly;
        }
    }
}
