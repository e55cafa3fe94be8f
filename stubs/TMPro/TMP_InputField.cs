// Stand-in for TMPro.TMP_InputField and TMP_Dropdown (TextMesh Pro): StandIn.TextEntry and StandIn.OptionList on a TMP_Text
// label; a password shows as stars.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : StandIn.TextEntry
    {
        public enum InputType { Standard, AutoCorrect, Password }

        [SerializeField] private TMP_Text m_TextComponent;
        [SerializeField] private InputType m_InputType;
        [SerializeField] private int m_CaretWidth = 1;
        [SerializeField] private UnityEvent<string> m_OnSubmit = new UnityEvent<string>();

        public InputType inputType { get { return m_InputType; } set { m_InputType = value; ForceLabelUpdate(); } }
        public int caretWidth { get { return m_CaretWidth; } set { m_CaretWidth = value; } }

        protected override void ShowText(string text)
        {
            if (m_TextComponent != null)
            {
                // Fixed '*' here; TextMesh Pro masks with the field's asteriskChar, '*' by
                // default.
                m_TextComponent.text = m_InputType == InputType.Password ? new string('*', text.Length) : text;
            }
        }

        protected override void Submit()
        {
            m_OnSubmit.Invoke(text);
        }
    }

    public class TMP_Dropdown : StandIn.OptionList
    {
        [SerializeField] private TMP_Text m_CaptionText;

        /// <summary>
        /// Get-only here; TextMesh Pro's captionText also has a setter.
        /// </summary>
        public TMP_Text captionText { get { return m_CaptionText; } }

        protected override void ShowCaption(string caption)
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = caption;
            }
        }
    }
}
