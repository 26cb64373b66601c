/*
 * On Escape, opens a confirm dialog unless one is already held, and quits the application when the
 * player confirms.
 */
using UnityEngine;

public class ExitFromGameController : MonoBehaviour
{
    private UIConfirmAction window;

    private void Update() {
        // Checking window keeps a repeated Escape from opening a second dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && window == null) {
            window = UIWindowDialog.OpenDialog<UIConfirmAction>(OnCloseWindowDialog, UIDialogType.UIConfirmDialog);
            window.OnReceirvedResult += OnReceirvedResultDialog;
        }
    }

    private void OnReceirvedResultDialog(bool confirm) {
        // Unsubscribes first, so the handler runs once per dialog.
        window.OnReceirvedResult -= OnReceirvedResultDialog;
        if (confirm) {
            Application.Quit();
            Debug.Log("Тут должен быть выход из игры, но в редакторе не работает");
        }
    }

    private void OnCloseWindowDialog() {
    }
}
