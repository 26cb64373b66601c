/*
 * Lets the player choose a free grid cell by clicking or dragging a ray over layer 8. Each hit
 * snaps a marker onto the nearest cell, but only if that cell is free, and broadcasts the cell
 * position. Setup supplies the marker and opens a confirm dialog, so it has to run before clicks
 * can move the marker. The dialog's answer is passed on together with the last free cell that was
 * marked.
 */
using System;
using UnityEngine;

public class ManagerSelectFreeCellOnGrid : ClickRayCast {
  UIConfirmAction confirmActionModel;
  public Transform markPlace;
  Vector3 defautInstancePoint {
    get {
      return LocationPath.i.GetAvailablePointForMechanism();
    }
  }
  Cell lastCell;
  public static event Action<Vector3> OnChangePlace;
  public event Action<bool, Cell> OnReceirvedResult;
  protected override void Start() {
    base.Start();
    mask.value = defautMask;
  }
  /// <summary>
  /// The ray mask covers layer 8 only: 1 &lt;&lt; 8 is 256.
  /// </summary>
  const int defautMask = 1 << 8;
  [ContextMenu("TEst")]
  void TEst() {
    Debug.Log(mask.value);
  }
  protected override void OnClickAsButton(RaycastHit hit) {
    ReplaceMarkSelectedPlace(hit.point);
  }
  protected override void OnClickRepeat(RaycastHit hit) {
    base.OnClickRepeat(hit);
    ReplaceMarkSelectedPlace(hit.point);
  }

  public void Setup(Transform newMarkPlace) {
    markPlace = newMarkPlace;
    Action onClose = () => { };
    confirmActionModel = UIWindowDialog.OpenDialog<UIConfirmAction>(onClose);
    confirmActionModel.OnReceirvedResult += OnConfirmAction;
    ReplaceMarkSelectedPlace(defautInstancePoint);
  }
  private void ReplaceMarkSelectedPlace(Vector3 pos) {
    Cell cell = GridSystem.i.GetNearestCellByPosition(pos);
    // An occupied cell is ignored, so both the marker and lastCell stay on the previous free cell.
    if (cell.isFree) {
      lastCell = cell;
      markPlace.transform.position = cell.position;
      if (OnChangePlace != null)
        OnChangePlace(cell.position);
    }
  }
  void OnConfirmAction(bool resultConfirm) {
    // The handler is removed before the dialog is destroyed, so the dialog cannot call back into
    // this object afterwards.
    confirmActionModel.OnReceirvedResult -= OnConfirmAction;
    Destroy(confirmActionModel.gameObject);
    if (OnReceirvedResult != null) {
      OnReceirvedResult(resultConfirm, lastCell);
    }
  }
}
