// Stand-in for UnityEngine.UI Selectable, Button, Toggle, Slider and InputField (Unity UI package, not available here).
// Value setters fire their change events as in Unity. A host clicks through IPointerClickHandler.OnPointerClick;
// a focused input field takes Input.inputString each frame ('\b' erases, '\n' or '\r' submits and unfocuses).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        internal static Selectable focused;

        /// <summary>
        /// Usable ignores CanvasGroup settings, unlike Unity's Selectable, whose interactability
        /// also honours a parent CanvasGroup's interactable flag.
        /// </summary>
        internal bool Usable => interactable && enabled && gameObject.activeInHierarchy;
        internal virtual void Unfocus() { }

        internal void Focus()
        {
            if (focused == this) return;
            if (focused != null) focused.Unfocus();
            focused = this;
        }

        // Applies typed characters to a field's text; true when Enter was typed.
        internal static bool TypeIn(ref string text, string input)
        {
            foreach (char c in input)
            {
                if (c == '\n' || c == '\r') return true;
                // Typing only appends and backspace only drops the last character, with no caret
                // or selection, unlike Unity's input fields, which edit at the caret.
                text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
            }
            return false;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) Engine.Call(() => onClick.Invoke());
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) Engine.Call(() => isOn = !isOn);
        }
    }

    /// <summary>
    /// This slider has no pointer or drag handling, unlike Unity's, which moves the value under the
    /// pointer; only the value setters change it.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public bool wholeNumbers;
        [SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        private void Set(float v)
        {
            v = Math.Max(m_MinValue, Math.Min(m_MaxValue, v));
            if (wholeNumbers) v = (float)Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public TouchScreenKeyboardType keyboardType;
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text ?? "";
            set { value = value ?? ""; if (value == m_Text) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        protected virtual void Start() { }

        private void Update()
        {
            string t = text, input = Input.inputString;
            if (focused != this || string.IsNullOrEmpty(input)) return;
            bool enter = TypeIn(ref t, input);
            text = t;
            if (enter) DeactivateInputField();
        }

        public void ActivateInputField() => Focus();
        public void DeactivateInputField() => Unfocus();
        internal override void Unfocus() { if (focused != this) return; focused = null; onEndEdit.Invoke(text); }
        public void OnPointerClick(PointerEventData eventData) { if (Usable) ActivateInputField(); }
    }
}
