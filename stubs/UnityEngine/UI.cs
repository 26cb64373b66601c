// Stand-in for Unity's engine, not Unity: the UI controls the game uses (Text, Image, Button, Toggle, Slider, ScrollRect, EventTrigger), as plain bookkeeping.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Text : MonoBehaviour
    {
        private string m_Text = "";
        private Color m_Color = new Color(0.196f, 0.196f, 0.196f, 1f);

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : MonoBehaviour
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    /// <summary>The base of the controls; nothing is clicked here, so interactable is only kept.</summary>
    public class Selectable : MonoBehaviour
    {
        private bool m_Interactable = true;
        private Image m_Image;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>The Image the control tints; unless set, the Image on its own object (as the editor wires it).</summary>
        public Image image
        {
            get => m_Image != null ? m_Image : GetComponent<Image>();
            set => m_Image = value;
        }

        /// <summary>A control's value: setting a new one raises its onValueChanged with it; setting the value it has raises nothing.</summary>
        protected static void SetValue<T>(ref T field, T value, UnityEvent<T> onValueChanged)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            onValueChanged.Invoke(value);
        }
    }

    /// <summary>A press is a call of onClick.Invoke() (the host's or a test's); interactable does not gate it.</summary>
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public bool isOn
        {
            get => m_IsOn;
            set => SetValue(ref m_IsOn, value, m_OnValueChanged);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_Value;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public float value
        {
            get => m_Value;
            set => SetValue(ref m_Value, value, m_OnValueChanged);
        }
    }

    /// <summary>
    /// Nothing scrolls by itself: the positions and velocity keep what they are given. Partial so that the drag handlers
    /// (OnBeginDrag/OnDrag/OnEndDrag taking PointerEventData, virtual) can be added beside the EventSystems part.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class ScrollRect : MonoBehaviour
    {
        private RectTransform m_Content;
        private float m_HorizontalNormalizedPosition;
        private Vector2 m_Velocity;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public float horizontalNormalizedPosition
        {
            get => m_HorizontalNormalizedPosition;
            set => m_HorizontalNormalizedPosition = value;
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        protected virtual void Start()
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Only the base class the game derives from; no triggers are raised here.</summary>
    public class EventTrigger : MonoBehaviour
    {
    }
}
