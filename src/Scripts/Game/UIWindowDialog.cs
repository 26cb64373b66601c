/*
 * Defines dialog kinds and a show, loop, hide, complete lifecycle. Dialogs are opened by loading a
 * Resources prefab named after either the class or the dialog kind. A dialog enters loop on its
 * first Update and only then accepts input. StartHideWindow moves it to Hide, and on the next
 * Update it is marked Complete, its onClose action runs, and the object is destroyed. Subclasses
 * react to each transition by overriding OnChangeState.
 */
using System;
using UnityEngine;

public enum UIDialogType
{
    UIConfirmDialog,
    MechanismBuildController,
    UIBattle,
    UIWindiwVictory,
    UIWindiwFailed,
    UIWindowTip,
    UIWindowShowPurchasedMech,
    UIWindowShowPurchasedMechUp
}

public enum UIDialogState
{
    Show,
    loop,
    Hide,
    Complete
}

public class UIWindowDialog : MoveMeToCam                                      // окно диалога: появление -> loop -> скрытие -> Complete
{
    private Action onClose;                                                     // действие при закрытии окна
    private UIDialogState state = UIDialogState.Show;
    private bool interactable = true;
    private bool isVisable = true;

    public static T OpenDialog<T>(Action onClose) where T : UIWindowDialog {
        return Open<T>(typeof(T).Name, onClose);
    }

    public static T OpenDialog<T>(Action onClose, UIDialogType type) where T : UIWindowDialog {
        // Here the enum name picks the prefab, so one class can serve several prefabs.
        return Open<T>(type.ToString(), onClose);
    }

    public static UIWindowDialog OpenDialog(Action onClose, UIDialogType type) {
        return Open<UIWindowDialog>(type.ToString(), onClose);
    }

    private static T Open<T>(string namePrefab, Action onClose) where T : UIWindowDialog {
        GameObject prefab = Resources.Load<GameObject>(namePrefab);             // префаб окна лежит в ресурсах под именем типа окна
        if (prefab == null) {
            Debug.LogError("префаб окна не найден в ресурсах - " + namePrefab);
            // With no prefab nothing is created and onClose is never stored, so it will not run.
            return null;
        }
        T dialog = Instantiate(prefab).GetComponent<T>();
        dialog.onClose = onClose;
        return dialog;
    }

    public virtual bool Interactable {
        get { return interactable && state == UIDialogState.loop; }
        set { interactable = value; }
    }

    public virtual bool visable {
        get { return isVisable; }
        set {
            isVisable = value;
            // Only children are toggled, so the window object keeps running Update and coroutines
            // while hidden.
            foreach (Transform child in transform) {
                child.gameObject.SetActive(value);
            }
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    protected virtual void Start() {
    }

    protected virtual void OnEnable() {
    }

    protected virtual void OnDisable() {
    }

    protected virtual void Update() {
        if (state == UIDialogState.Show) {
            SetState(UIDialogState.loop);                                       // окно показано
        }
        else if (state == UIDialogState.Hide) {
            // Hide lasts a single frame: Complete is set, onClose runs, and then the object is
            // destroyed.
            SetState(UIDialogState.Complete);                                   // окно скрыто
            if (onClose != null) {
                onClose();
            }
            Destroy(gameObject);
        }
    }

    protected virtual void StartHideWindow() {
        // Calls made after hiding has begun are ignored, so onClose runs at most once.
        if (state == UIDialogState.Show || state == UIDialogState.loop) {
            SetState(UIDialogState.Hide);
        }
    }

    protected virtual void OnChangeState(UIDialogState _state) {
    }

    private void SetState(UIDialogState _state) {
        state = _state;
        // State is assigned before the hook, so an override already sees the new state, including
        // through Interactable.
        OnChangeState(_state);
    }
}
