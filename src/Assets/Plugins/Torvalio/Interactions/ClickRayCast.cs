/*
 * Turns the per-ray hits found by RayCast into click hooks: OnClickDown on a press, OnClickRepeat
 * while held, and OnClickAsButton on release, but only if the press began over the mask.
 * isDownPresseds holds one press flag per ray. LateUpdate resizes it to the hit count, sets a flag
 * on a press over the mask and clears it on any release. Because LateUpdate runs after Update, the
 * release check in Update still sees the flag from the earlier press. All input is ignored while
 * the EventSystem has a UI object selected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ClickRayCast : RayCast {
  private bool isSelectedUI {
    get {
      return EventSystem.current.currentSelectedGameObject != null;
    }
  }
  List<bool> isDownPresseds = new List<bool>();
  int previewCountTouches = -1;
  protected override void OnRayCast(int indexRay) {
    base.OnRayCast(indexRay);
    if (isSelectedUI == false) {
      // The last ray is skipped here because OnLastRaycast already handles it, and handling it in
      // both places would raise its events twice.
      if (indexRay != hits.Length - 1 && (Input.GetMouseButton(indexMouseButton) || Input.touches.Length > 0)) {
        OnClickRepeat(hits[indexRay]);
      }
      if (Input.GetMouseButtonUp(indexMouseButton) ||
        (Input.touches.Length > 0 && Input.touches[indexRay].phase == TouchPhase.Ended)) {
        if (indexRay != hits.Length - 1 && GetCurrentIsDownPressed(indexRay)) {
          OnClickAsButton(hits[indexRay]);
        }
      }
      if (Input.GetMouseButtonDown(indexMouseButton) ||
        (Input.touches.Length > 0 && Input.touches[indexRay].phase == TouchPhase.Began)) {
        OnClickDown(hits[indexRay]);
      }
    }
  }
  protected override void OnLastRaycast() {
    base.OnLastRaycast();
    if (isSelectedUI == false) {
      if (Input.GetMouseButton(indexMouseButton) || Input.touches.Length > 0) {
        OnClickRepeat(lastHit);
      }
      if (Input.GetMouseButtonUp(indexMouseButton) ||
        (Input.touches.Length > 0 && Input.touches[Input.touches.Length - 1].phase == TouchPhase.Ended)) {
        // The last press flag pairs with lastHit, which is the most recent touch or the mouse.
        if (GetCurrentIsDownPressed(isDownPresseds.Count - 1)) {
          OnClickAsButton(lastHit);
        }
      }
    }
  }
  protected virtual void LateUpdate() {
    if (hits.Length != previewCountTouches) {
      // Removes entries from the end, or appends false, until there is one flag per hit.
      while (hits.Length != isDownPresseds.Count) {
        if (isDownPresseds.Count > hits.Length) {
          isDownPresseds.RemoveAt(isDownPresseds.Count - 1);
        }
        else {
          isDownPresseds.Add(false);
        }
      }
      previewCountTouches = hits.Length;
    }
    for (int i = 0; i < isRayOnObj.Length; i++) {
      if (isRayOnObj[i] && isSelectedUI == false) {
        if (Input.GetMouseButtonDown(indexMouseButton) ||
         (Input.touches.Length > 0 && Input.touches[i].phase == TouchPhase.Began)) {
          isDownPresseds[i] = true;
        }
      }
      // The flag is cleared on release whether or not the ray hit anything, so a release after
      // dragging off the mask still ends the press.
      if (Input.GetMouseButtonUp(indexMouseButton) ||
         (Input.touches.Length > 0 && Input.touches[i].phase == TouchPhase.Ended)) {
        isDownPresseds[i] = false;
      }
    }
  }
  bool GetCurrentIsDownPressed(int index) {
    // If the touch count changed this frame and LateUpdate has not yet resized the list, this
    // returns false instead of reading a flag that belongs to another ray.
    return isDownPresseds.Count == hits.Length ? isDownPresseds[index] : false;
  }
  protected virtual void OnClickAsButton(RaycastHit hit) { }
  protected virtual void OnClickDown(RaycastHit hit) { }
  protected virtual void OnClickRepeat(RaycastHit hit) { }
}
