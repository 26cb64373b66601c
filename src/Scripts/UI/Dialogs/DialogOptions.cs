/*
 * Stores a sequence of dialog lines as an asset, each with a speaker sprite, a side and a display
 * time. A window calls Init on each element to hand over the shared UI parts. Show and Hide then
 * switch that side's background and portrait on and off and move the shared text object under the
 * chosen side's container.
 */
using Torvalio.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "DialogOptions", menuName = "SettingFiles/DialogOptions")]
public class DialogOptions : ScriptableObject
{
    public dialogElement[] dialogs;

    public enum PositionDialog {Left, Right}
    [Serializable]
    public struct dialogElement
    {
        [SerializeField] private TranslatableStringSelector localizatedText;
        [SerializeField] private string text;
        [SerializeField] private Sprite spritePerson;
        [SerializeField] private PositionDialog position;
        public float time;
        [SerializeField] private bool timeBySizeText;

        /// <summary>
        /// Used when timeBySizeText is set: a 40-character line gets 40 / 8 = 5 seconds.
        /// </summary>
        const float charsPerSecond = 8f;

        /// <summary>
        /// A struct constructor must assign every field, hence the full list; timeBySizeText starts
        /// true, so Init recomputes time from the text length.
        /// </summary>
        public dialogElement(string _text)
        {
            text = _text;
            spritePerson = null;
            position = PositionDialog.Left;
            time = 0;
            imageLeftPeson = null;
            imageRightPeson = null;
            textPerson = null;
            localizatedText = null;
            leftBG = null;
            rightBG = null;
            containerOfText = null;
            previousContainerOfText = null;
            timeBySizeText = true;
        }

        UnityEngine.UI.Image imageLeftPeson, imageRightPeson;
        /// <summary>
        /// The localized selector wins when assigned; the plain text is the fallback.
        /// </summary>
        private string Text => localizatedText == null ? text : localizatedText.GetText();
        UnityEngine.UI.Text textPerson;

        GameObject leftBG, rightBG;
        Transform containerOfText, previousContainerOfText;
        public void Init(Image _imageLeftPeson, Image _imageRightPeson, Text _textPeson, GameObject _leftBG, GameObject _rightBG, Transform leftContainer, Transform rightContainer) {
            imageLeftPeson = _imageLeftPeson;
            imageRightPeson = _imageRightPeson;
            textPerson = _textPeson;
            leftBG = _leftBG;
            rightBG = _rightBG;
            // The side's container is fixed here, so Show and Hide need Init to have run first, or
            // the UI references are still null.
            containerOfText = position == PositionDialog.Left ? leftContainer : rightContainer;
            // The inspector time is overwritten: 16 characters become 16 * 0.125 = 2 seconds.
            if (timeBySizeText) {
                var koef = 1 / charsPerSecond;
                time = this.Text.Length * koef;
            }
        }

        public void Show() {
            textPerson.transform.parent = containerOfText;
            textPerson.text = Text;
            if(position == PositionDialog.Left) {
                leftBG.SetActive(true);
                imageLeftPeson.enabled = true;
                imageLeftPeson.sprite = spritePerson;
            }
            else {
                rightBG.SetActive(true);
                imageRightPeson.enabled = true;
                imageRightPeson.sprite = spritePerson;
            }
            previousContainerOfText = containerOfText;
        }

        public void Hide() {
            if (position == PositionDialog.Left) {
                imageLeftPeson.enabled = false;
                leftBG.SetActive(false);
            }
            else {
                imageRightPeson.enabled = false;
                rightBG.SetActive(false);
            }
            textPerson.transform.parent = previousContainerOfText;
        }
    }
}
