// Stand-in for TextMeshPro's TMP_InputField and TMP_Dropdown (TMPro package, not available here). Setters fire the
// change events as in TMP. A click (OnPointerClick) focuses an input field; the focused field takes Input.inputString
// each frame ('\b' erases, '\n' or '\r' submits and unfocuses). A host picks a dropdown entry by setting value.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text ?? "";
            set { value = value ?? ""; if (value == m_Text) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        private void Update()
        {
            string t = text, input = Input.inputString;
            if (focused != this || string.IsNullOrEmpty(input)) return;
            // Typing only appends and backspace only drops the last character, with no caret,
            // unlike TMP, which edits at the caret.
            bool enter = TypeIn(ref t, input);
            text = t;
            if (!enter) return;
            onSubmit.Invoke(text);
            DeactivateInputField();
        }

        public void ActivateInputField() => Focus();
        public void DeactivateInputField() => Unfocus();
        internal override void Unfocus() { if (focused != this) return; focused = null; onEndEdit.Invoke(text); }
        public void OnPointerClick(PointerEventData eventData) { if (Usable) ActivateInputField(); }
    }

    /// <summary>
    /// Clicking does nothing here, unlike TMP, where a click opens the option list; only setting
    /// value picks an entry.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        [SerializeField] private int m_Value;

        public int value
        {
            get => m_Value;
            set
            {
                value = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (value == m_Value || options.Count == 0) return;
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null && m_Value >= 0 && m_Value < options.Count) captionText.text = options[m_Value].text;
        }
    }
}
