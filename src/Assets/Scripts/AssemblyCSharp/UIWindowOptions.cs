using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно настроек
/// </summary>
public class UIWindowOptions : UIWindowDialog
{
    [SerializeField]
    private Button buttonClose;

    protected override void Awake()
    {
        base.Awake();
        buttonClose.onClick.AddListener(StartHideWindow);
    }
}
