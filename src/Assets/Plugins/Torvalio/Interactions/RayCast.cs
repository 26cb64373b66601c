/*
 * Each Update casts one ray per touch, or one from the mouse when there are no touches, against
 * mask. The rays, hits and hit flags are stored in parallel arrays of equal length. It then calls
 * hooks in a fixed order: OnLastRaycast if the last ray hit, then OnAnyRayCast, then OnRayCast for
 * each ray that hit. Subclasses read hits, isRayOnObj, lastRay and the delta properties. The mouse
 * delta is updated at the end of each frame.
 */
using Torvalio;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class RayCast : MonoBehaviour {
  [SerializeField]
  private int indexMouseButtonMobile = 0;
  [SerializeField]
  private int indexMouseButtonPC = 0;
  [SerializeField]
  protected LayerMask mask;
  private Vector2 previousMousePosition;
  private Vector2 mouseDeltaPosition;
  private Ray[] rays = new Ray[] { };
  protected RaycastHit[] hits = new RaycastHit[] { };
  protected bool[] isRayOnObj = new bool[] { };
  protected Ray lastRay {
    get {
      int index = rays.Length - 1;
      index = Mathf.Clamp(index, 0, rays.Length - 1);
      return rays[index];
    }
  }
  protected int indexMouseButton {
    get {
      // Picks which mouse button counts as the click, using the mobile or PC index according to
      // MobileInputOption's flag.
      return MobileInputOption.NowMobileInputDinamycs ? indexMouseButtonMobile : indexMouseButtonPC;
    }
  }
  protected Vector2[] deltaPositions {
    get {
      if (isMobileInputNow) {
        return Input.touches.Select(a => a.deltaPosition).ToArray();
      }
      else {
        return new Vector2[] { mouseDeltaPosition };
      }
    }
  }
  protected Vector2[] deltaPositionsNormalized {
    get {
      if (isMobileInputNow) {
        return Input.touches.Select(a => CalculateDeltaNormalizedPosition(a.deltaPosition)).ToArray();
      }
      else {
        Vector2 delta = CalculateDeltaNormalizedPosition(mouseDeltaPosition);
        return new Vector2[] { delta };
      }
    }
  }
  protected bool isMobileInputNow {
    get {
      // && binds tighter than ||, so Android and iPhone always count as mobile, while the Windows
      // editor counts only while touches are present.
      bool isMobileInput = Application.platform == RuntimePlatform.Android ||
        Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor && Input.touches.Length > 0;
      return isMobileInput;
    }
  }
  protected Vector2 lastDeltaPosition {
    get {
      Vector2[] deltas = deltaPositions;
      return deltas[deltas.Length - 1];
    }
  }
  protected Vector2 lastDeltaPositionNormalized {
    get {
      Vector2[] deltas = deltaPositionsNormalized;
      return deltas[deltas.Length - 1];
    }
  }
  protected RaycastHit lastHit {
    get {
      return hits[hits.Length - 1];
    }
  }
  protected bool isLastRayOnObj {
    get {
      return isRayOnObj[isRayOnObj.Length - 1];
    }
  }
  protected Camera cam;
  protected virtual void Awake() {
    cam = Camera.main;
  }
  protected virtual void Start() {
    cam = Camera.main;
    previousMousePosition = Input.mousePosition;
  }
  protected virtual void Update() {
    // Touch positions are widened to Vector3 with z equal to 0, so they can share one code path
    // with Input.mousePosition.
    Vector3[] screenPoints = Input.touches.Length > 0 ? Input.touches.Select((a) => (Vector3)a.position).ToArray() : new[] { Input.mousePosition };
    rays = screenPoints.Select((a) => cam.ScreenPointToRay(a)).ToArray();
    isRayOnObj = new bool[rays.Length];
    hits = new RaycastHit[rays.Length];
    for (int i = 0; i < rays.Length; i++) {
      isRayOnObj[i] = Physics.Raycast(rays[i], out hits[i], Mathf.Infinity, mask);
    }
    if (isLastRayOnObj) {
      OnLastRaycast();
    }
    // Any() without a predicate is true whenever the array has elements, so OnAnyRayCast runs on
    // every frame that has at least one ray, whether or not it hit.
    if (isRayOnObj.Any()) {
      OnAnyRayCast();
    }
    for (int i = 0; i < isRayOnObj.Length; i++) {
      if (isRayOnObj[i]) {
        OnRayCast(i);
      }
    }
    Vector2 currentMousePosition = Input.mousePosition;
    // The delta is computed after the hooks, so hooks called in this Update see the delta from the
    // previous Update.
    mouseDeltaPosition = currentMousePosition - previousMousePosition;
    previousMousePosition = currentMousePosition;
  }
  protected virtual void OnRayCast(int indexRay) { }
  protected virtual void OnLastRaycast() { }
  protected virtual void OnAnyRayCast() { }
  /// <summary>
  /// Scales a pixel delta to a fraction of the screen: (96, 54) on 1920x1080 becomes (0.05, 0.05).
  /// </summary>
  private Vector2 CalculateDeltaNormalizedPosition(Vector2 pos) {
    Vector2 screenResolution = new Vector2(Screen.width, Screen.height);
    float normalizedX = pos.x / screenResolution.x;
    float normalizedY = pos.y / screenResolution.y;
    Vector2 result = new Vector2(normalizedX, normalizedY);
    return result;
  }
}
