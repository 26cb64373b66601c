/*
 * Wraps a serialized UI Text component and exposes its string as a property.
 */
using UnityEngine;
using UnityEngine.UI;

public class FX_UI_Text : MonoBehaviour {

	[SerializeField]
	private Text textComponent;
	public string Text {
		get {
			return textComponent.text;
		}

		set {
			textComponent.text = value;
		}
	}
}
