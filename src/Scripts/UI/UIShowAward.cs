using UnityEngine;
using UnityEngine.UI;

public class UIShowAward: UIWindowDialog
{
    [SerializeField]
    private Image iconAward;
    [SerializeField]
    private Text textCount;

    protected override void Update() {                              // наследуемся от главного обновления MonoBehaviour
        base.Update();                                              // вызываем родителя 

        // Any key or touch closes the window, but only once it accepts input.
        if (Input.anyKeyDown || Input.touchCount > 0) {             // если нажаты клавиши или имеются прикосновения 
            if (Interactable) {                                     // если UI инициализированно и можно нажимать
                StartHideWindow();                                  // начать скрытие окна
            }
        }
    }

    public void Init(Sprite spriteAward, int count = 0) {           // Инициализировать
        iconAward.sprite = spriteAward;
        // textCount is optional. With no text, only the icon is set.
        if(textCount == null) {
            return;
        }
        if (count == 0) {
            // A later Init with a non-zero count does not reactivate the hidden text. For example,
            // 3 shows "x 3" only while it is active.
            textCount.gameObject.SetActive(false);
        }
        else {
            textCount.text = "x " + count;
        }
    }
}
