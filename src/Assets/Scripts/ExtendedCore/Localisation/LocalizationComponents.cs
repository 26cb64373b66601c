using UnityEngine;
using UnityEngine.UI;

namespace Torvalio.Localization {

    /// <summary>
    /// Данный компонент указывает какой конкретно текст через фасад получать из текстового файла для этого укажите нужный id текста;
    /// Пример работы
    /// GetComponent<TranslatableStringSelector>().GetText();
    /// </summary>
    public class TranslatableStringSelector : MonoBehaviour {
#if UNITY_EDITOR
        [TorvalioEditor.Popup("GetAvailableLocalizationText"), Tooltip("Тут указываеться текстовый id текста который нужно получить из файла локализации")]
#endif
        /// <summary>
        /// Текстовый id текста который нужно будет найти в файле локализации и получить его
        /// </summary>
        [HideInInspector]
        public string textID;


        /// <summary>
        /// Метод получающий текст из файла локализации, все запросы историй через фасад
        /// </summary>
        public string GetText() {
            return  LocalizationFacade.GetTextById(textID);
        }





    }

    [RequireComponent(typeof(Text))]
    [RequireComponent(typeof(TranslatableStringSelector))]
    public class TranslatableUIText : MonoBehaviour {
        // компоненты
        private Text translateText;
        private TranslatableStringSelector translatableStringSelector;

        private string translatedText = string.Empty;


        private void Awake() {
            translatableStringSelector = GetComponent<TranslatableStringSelector>();
            translateText = GetComponent<Text>();

            translatedText = translatableStringSelector.GetText();
            ApplyTextToUI();
        }




        [ContextMenu("ApplyTextToUI")]
        private void ApplyTextToUI() {
            translateText.text = translatedText;

        }
    }
}
