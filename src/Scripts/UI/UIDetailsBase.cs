/*
 * Holds one set of detail UI parts and writes a count into its text, either given directly or
 * taken from a DataParts value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDetailsBase : MonoBehaviour
{
    [Serializable]
    public struct Detail
    {
        public Text text;
        public Button button;
        public Image icon;
        public Transform pivot_icon;
    }

    [SerializeField]
    protected Detail details;

    protected virtual void Awake() { }

    public void SetCountDetailByType(int count) {
        details.text.text = count.ToString();
    }

    public void SetCountDetailByType(DataParts parts) {
        SetCountDetailByType(parts.GetCountParts());
    }

    /// <summary>
    /// Returns a copy of the struct, but its fields are references, so the UI objects are shared.
    /// </summary>
    public Detail GetDetailByType() {
        return details;
    }
}
