// Stand-in for UnityEngine.UI Selectable, Navigation, Button and Slider: interactable controls, explicit navigation, click and value events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private bool m_Interactable = true;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // As in the engine, a CanvasGroup above that is not interactable makes the control not interactable.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (!group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Unity's Button invokes onClick when it gets a pointer click or a submit; this stub handles
    /// neither, so onClick runs only when code invokes it.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        // Clamps to minValue..maxValue and fires onValueChanged when the value changes.
        private void Set(float input)
        {
            // Unity's Slider also rounds to whole numbers when wholeNumbers is set; this stub has
            // no such option and only clamps.
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
