/*
 * Confirmation dialog that reports a yes or no answer through OnReceirvedResult. The OK and cancel
 * buttons are wired only while the window is enabled. Each button plays a click sound, raises the
 * result and starts hiding the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Torvalio.Localization;

/// <summary>
/// Окно запроса подтверждения действия
/// </summary>
public class UIConfirmAction : UIWindowDialog, IBoolResultEvent
{
    /// <summary>
    /// Текст запроса
    /// </summary>
    [SerializeField]
    Text textQuestuion;

    public Button _buttonOk;
    [SerializeField]
    Button _buttonCancel;



    [SerializeField] AudioClip soundClick;

    protected override void OnEnable()
    {
        base.OnEnable();
        _buttonOk.onClick.AddListener(OnClickButtonOk);
        _buttonCancel.onClick.AddListener(OnClickCancel);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _buttonOk.onClick.RemoveListener(OnClickButtonOk);
        _buttonCancel.onClick.RemoveListener(OnClickCancel);
    }

    void OnClickButtonOk()
    {
        StaticSoundPlayer.Play(soundClick);
        CallEventReturnResult(true);
        StartHideWindow();
    }

    void OnClickCancel()
    {
        StaticSoundPlayer.Play(soundClick);
        CallEventReturnResult(false);
        StartHideWindow();
    }

    /// <summary>
    /// Subscribers get true for OK and false for cancel.
    /// </summary>
    public event System.Action<bool> OnReceirvedResult;


    /// <summary>
    /// Raises the result and then hides the window, so callers other than the buttons also close
    /// the dialog.
    /// </summary>
    public void CallEventReturnResult(bool result)
    {
        if (OnReceirvedResult != null)
            OnReceirvedResult(result);

         StartHideWindow();
    }

    /// <summary>
    /// Установка текста запроса
    /// </summary>
    /// <param name="text"></param>
    public void SetTextQuestion(string text)
    {
        // A missing text reference is logged with the object name instead of throwing.
        if (textQuestuion != null)
            textQuestuion.text = text;
        else
            Debug.LogError("В инспекторе не назначен текст, имя файла - " + gameObject.name);
    }

}
