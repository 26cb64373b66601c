// Stand-in for Unity's engine, not Unity: the EventSystems drag events on colliders (EventSystem, PhysicsRaycaster, PointerEventData, drag handlers).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>What a raycaster found under the pointer (gameObject null if nothing).</summary>
    public struct RaycastResult
    {
        public float distance;
        public Vector3 worldPosition;
        public Vector3 worldNormal;

        public GameObject gameObject { get; set; }
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        internal Camera m_PressEventCamera;

        public PointerEventData(EventSystem eventSystem)
        {
        }

        /// <summary>-1 for the mouse, the fingerId for a touch.</summary>
        public int pointerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public InputButton button { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }

        public RaycastResult pointerPressRaycast { get; set; }

        /// <summary>The camera of the raycaster that found the pressed object (null if the press hit nothing).</summary>
        public Camera pressEventCamera => m_PressEventCamera;
    }

    /// <summary>
    /// With one active in the scene, the primary pointer (first touch, else the left mouse button) drives the drag handlers of
    /// the objects that PhysicsRaycasters find, once a frame before Update.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        internal GameObject m_Selected;

        /// <summary>The first active and enabled EventSystem in the scene, or null.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(EventSystem), false))
                {
                    var es = (EventSystem)o;
                    if (es.isActiveAndEnabled)
                    {
                        return es;
                    }
                }
                return null;
            }
        }

        /// <summary>Nothing selects objects here (no selectable UI is driven), so it stays null.</summary>
        public GameObject currentSelectedGameObject => m_Selected;
    }

    /// <summary>Finds the nearest collider under the pointer through the Camera on its object, on the layers of <see cref="eventMask"/>.</summary>
    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : MonoBehaviour
    {
        internal LayerMask m_EventMask = -1;

        public LayerMask eventMask
        {
            get => m_EventMask;
            set => m_EventMask = value;
        }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        private sealed class PointerState
        {
            public PointerEventData Data;
            public GameObject DragTarget;
            public bool Dragging;
        }

        /// <summary>How far (pixels) the pointer must move from where it was pressed before a drag begins, as Unity's default.</summary>
        private const float DragThreshold = 10f;

        private static PointerState s_Pointer;

        /// <summary>
        /// A press over a collider picks the nearest object (from the hit one upwards) with an IDragHandler; moving while pressed
        /// gives it OnBeginDrag once past the threshold, then OnDrag each frame the pointer moved; the release gives OnEndDrag.
        /// </summary>
        private static void RunEventSystem()
        {
            EventSystem es = EventSystem.current;
            if (es is null)
            {
                s_Pointer = null;
                return;
            }
            Vector2 pos = Input.s_PointerPosition;
            if (Input.s_PointerPressed)
            {
                RaycastResult hit = PointerRaycast(pos, out Camera cam);
                var data = new PointerEventData(es)
                {
                    pointerId = Input.s_PointerId,
                    position = pos,
                    pressPosition = pos,
                    delta = Vector2.zero,
                    button = PointerEventData.InputButton.Left,
                    pointerCurrentRaycast = hit,
                    pointerPressRaycast = hit,
                    m_PressEventCamera = cam,
                };
                s_Pointer = new PointerState { Data = data, DragTarget = HandlerObject<IDragHandler>(hit.gameObject) };
                return;
            }
            PointerState p = s_Pointer;
            if (p is null)
            {
                return;
            }
            PointerEventData d = p.Data;
            d.delta = pos - d.position;
            d.position = pos;
            d.pointerCurrentRaycast = PointerRaycast(pos, out _);
            bool alive = p.DragTarget != null && p.DragTarget.activeInHierarchy;
            if (Input.s_PointerHeld)
            {
                if (!alive || d.delta == Vector2.zero)
                {
                    return;
                }
                if (!p.Dragging && (pos - d.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
                {
                    p.Dragging = true;
                    Execute<IBeginDragHandler>(p.DragTarget, h => h.OnBeginDrag(d));
                }
                if (p.Dragging && p.DragTarget != null)
                {
                    Execute<IDragHandler>(p.DragTarget, h => h.OnDrag(d));
                }
                return;
            }
            s_Pointer = null;
            if (p.Dragging && alive)
            {
                Execute<IEndDragHandler>(p.DragTarget, h => h.OnEndDrag(d));
            }
        }

        /// <summary>The nearest hit among the enabled PhysicsRaycasters (each through the Camera on its object).</summary>
        private static RaycastResult PointerRaycast(Vector2 screen, out Camera camera)
        {
            var best = new RaycastResult();
            camera = null;
            foreach (Object o in FindObjects(typeof(PhysicsRaycaster), false))
            {
                var raycaster = (PhysicsRaycaster)o;
                Camera cam = raycaster.GetComponent<Camera>();
                if (!raycaster.isActiveAndEnabled || cam == null || !cam.enabled)
                {
                    continue;
                }
                if (Physics.Raycast(cam.ScreenPointToRay(screen), out RaycastHit hit, Mathf.Infinity, raycaster.m_EventMask)
                    && (best.gameObject is null || hit.distance < best.distance))
                {
                    best = new RaycastResult { gameObject = hit.collider.gameObject, distance = hit.distance, worldPosition = hit.point, worldNormal = hit.normal };
                    camera = cam;
                }
            }
            return best;
        }

        private static bool Handles<T>(Component c) => c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);

        /// <summary>The object itself or its nearest parent with an active, enabled component implementing T.</summary>
        private static GameObject HandlerObject<T>(GameObject go)
        {
            for (Transform t = go?.transform; !(t is null); t = t.m_Parent)
            {
                if (t.m_GameObject.m_Components.Exists(Handles<T>))
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }

        /// <summary>Calls the handler on each active, enabled component of the object implementing T.</summary>
        private static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (Handles<T>(c))
                {
                    Call(() => call((T)(object)c));
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>The scroll view's drag handlers; the scrolling itself is not simulated.</summary>
    public partial class ScrollRect : EventSystems.IBeginDragHandler, EventSystems.IDragHandler, EventSystems.IEndDragHandler
    {
        public virtual void OnBeginDrag(EventSystems.PointerEventData eventData)
        {
        }

        public virtual void OnDrag(EventSystems.PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(EventSystems.PointerEventData eventData)
        {
        }
    }
}
