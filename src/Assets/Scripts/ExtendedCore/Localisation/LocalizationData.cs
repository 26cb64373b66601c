/*
 * ScriptableObject holding per-language translation tables and resolving text ids for the selected
 * language. The serialized languages array is indexed into a dictionary keyed by SystemLanguage,
 * rebuilt on OnEnable, Reset and GetBestLanguage. FindText looks up the selected language, which
 * is the device language outside play mode and the saved player setting in play mode. It falls
 * back to the dictionary's first value and then to an empty string. Each TranslatableLanguage
 * searches its texts by id and logs an error with an empty result when the id is absent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Torvalio.Localization {
    [CreateAssetMenu(fileName = "Localization", menuName = "Localization")]
    public class LocalizationData : ScriptableObject {
        /// <summary>
        /// Returned when the device language has no table, whether or not an English table exists.
        /// </summary>
        const SystemLanguage defautLanguage = SystemLanguage.English;

        //для доступа по формату [SystemLanguage][ индекс текста в этом языке]
        Dictionary<SystemLanguage, TranslatableLanguage> dictionaryLanguages = new Dictionary<SystemLanguage, TranslatableLanguage>();

        public TranslatableLanguage[] languages = new TranslatableLanguage[0];
        public List<TranslatableText> availableTexts = new List<TranslatableText>();

        

        private void OnEnable() {
            UpdateDirectionary();
        }

        /// <summary>
        /// основываясь на настройках текущего устройства определяет есть ли для этого устройства язык в списке локализаций , если нет то выбирает английский;
        /// </summary>
        public SystemLanguage GetBestLanguage() {
            var currentSystemLanguage = Application.systemLanguage;
            // Rebuilds first so edits to the languages array are seen before checking.
            UpdateDirectionary();
            if(!dictionaryLanguages.ContainsKey(currentSystemLanguage))
                return defautLanguage;
            else
                return currentSystemLanguage;
        }

        public static SystemLanguage selectedLanguage {
            get {
                // Outside play mode the player save is not consulted, so editor tools see the
                // device language.
                if (Application.isPlaying == false)
                    return Application.systemLanguage;
                else
                return GameDataManager.GetPlayerProgress().language;
            }
        }

        public void Reset() {
            UpdateDirectionary();
        }

        /// <summary>
        /// На базе существующего массива строит словарь для более быстрого поиска языка;
        /// </summary>
        private void UpdateDirectionary() {
            // Builds a new dictionary on every call; a repeated language keeps its first entry and
            // logs an error.
            dictionaryLanguages = new Dictionary<SystemLanguage, TranslatableLanguage>();
            for(int i = 0; i < languages.Length; i++) {
                if(dictionaryLanguages.ContainsKey(languages[i].language)) {
                    Debug.LogError("такой язык уже содержится в словаре");
                } else {
                    dictionaryLanguages.Add(languages[i].language, languages[i]);
                }

            }

        }

        public string FindText( string targetText) {
            if(dictionaryLanguages.ContainsKey(selectedLanguage)) {

                return dictionaryLanguages[selectedLanguage].FindText(targetText);
            } else {
                // This fallback uses the first dictionary value, not defautLanguage.
                if(dictionaryLanguages.Count > 0) {
                    Debug.LogWarning("В списке поддерживаемых языков нет текущего языка системы, поэтому применяем дефолтный язык(первый в списке)");

                    return dictionaryLanguages.Values.ElementAt(0).FindText(targetText);
                } else {
                    Debug.LogError("нет языков локализации");
                    Debug.LogError("нет подходящего текста локализации");
                    // An empty string rather than null lets callers assign the result directly to
                    // UI text.
                    return string.Empty;
                }
            }
        }
    }

    [System.Serializable]
    public class TranslatableLanguage {
        public SystemLanguage language;
        public TranslatableText[] texts = new TranslatableText[0];

        /// <summary>
        /// Deep copy: new TranslatableText objects are created, so later edits to the source
        /// entries do not change this language.
        /// </summary>
        public void Init(SystemLanguage lang, TranslatableText[] _texts) {
            language = lang;
            texts = new TranslatableText[_texts.Length];
            for(int i = 0; i < texts.Length; i++) {
                texts[i] = new TranslatableText();
                texts[i].Init(_texts[i].id, _texts[i].translatabaleText);
            }
        }

        /// <summary>
        /// Same copy as above, taking the language and texts from another TranslatableLanguage.
        /// </summary>
        public void Init(TranslatableLanguage data) {
            language = data.language;
            texts = new TranslatableText[data.texts.Length];
            for(int i = 0; i < texts.Length; i++) {
                texts[i] = new TranslatableText();
                texts[i].Init(data.texts[i].id, data.texts[i].translatabaleText);
            }
        }

        /// <summary>
        /// при любом изменении массива нужно добавить и удалить текст написанными ниже методами
        /// </summary>
        public void AddText(TranslatableText newText) {
            // Arrays are fixed-size, so each call goes through a list and replaces texts with a
            // newly allocated array.
            List<TranslatableText> texts = this.texts.ToList();
            texts.Add(newText);
            this.texts = texts.ToArray();
        }
        /// <summary>
        /// при любом изменении массива нужно добавить и удалить текст написанными ниже методами
        /// </summary>
        public void RemoveText(TranslatableText newText) {
            List<TranslatableText> texts = this.texts.ToList();
            // TranslatableText does not override Equals, so only the same instance is removed, its
            // first occurrence; an absent item leaves the array unchanged.
            texts.Remove(newText);
            this.texts = texts.ToArray();
        }

        public string FindText (string _id) {
            string result = string.Empty;
            // If ids repeat, the first match wins.
            TranslatableText findItem = texts.FirstOrDefault(a => a.id == _id);
            if(findItem != null) {
                result = findItem.translatabaleText;
            } else {
                Debug.LogError("искомый текст не найдет в файле локализации id = " + _id);
                result = string.Empty;
            }
            return result;
        }
    }

    [System.Serializable]
    public class TranslatableText {
        public string id;
        public string translatabaleText;

        /// <summary>
        /// Plain assignment of both fields; Init calls in TranslatableLanguage use it to fill fresh
        /// copies.
        /// </summary>
        public void Init(string _id, string _text) {
            translatabaleText = _text;
            id = _id;
        }
    }


}
