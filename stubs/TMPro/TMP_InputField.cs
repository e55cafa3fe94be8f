// Stand-in for TMPro.TMP_InputField and TMP_Dropdown (TextMesh Pro): text entry and option choice, without a keyboard or a list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public enum InputType { Standard, AutoCorrect, Password }

        [SerializeField] private TMP_Text m_TextComponent;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private InputType m_InputType;
        [SerializeField] private int m_CaretWidth = 1;
        [SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();
        [SerializeField] private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();
        [SerializeField] private UnityEvent<string> m_OnSubmit = new UnityEvent<string>();
        private bool m_Focused;

        public UnityEvent<string> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int characterLimit { get { return m_CharacterLimit; } }
        public InputType inputType { get { return m_InputType; } set { m_InputType = value; ForceLabelUpdate(); } }
        public int caretWidth { get { return m_CaretWidth; } set { m_CaretWidth = value; } }

        // Cut to the character limit; a change updates the label and is reported.
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                v = m_CharacterLimit > 0 && v.Length > m_CharacterLimit ? v.Substring(0, m_CharacterLimit) : v;
                if (v != m_Text)
                {
                    m_Text = v;
                    ForceLabelUpdate();
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                m_Focused = true;
            }
        }

        public void DeactivateInputField()
        {
            if (m_Focused)
            {
                m_Focused = false;
                m_OnEndEdit.Invoke(m_Text);
            }
        }

        // The label shows the text (as stars for a password); the placeholder shows while it is empty.
        public void ForceLabelUpdate()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_InputType == InputType.Password ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }

        protected override void OnEnable()
        {
            ForceLabelUpdate();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
        }

        // The player's typing: the whole text at once, then the keyboard's done key.
        internal bool Fill(string value)
        {
            if (!IsActive() || !IsInteractable())
            {
                return false;
            }
            m_Focused = true;
            text = value;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
            return true;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private UnityEvent<int> m_OnValueChanged = new UnityEvent<int>();

        public TMP_Text captionText { get { return m_CaptionText; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public UnityEvent<int> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // Kept within the options; with none, or the same value, nothing happens.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Math.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                m_Options.Add(new OptionData { text = s });
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        private void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = m_Options.Count > 0 ? m_Options[Math.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
            }
        }

        protected override void Start()
        {
            RefreshShownValue();
        }

        internal bool Choose(string option)
        {
            int i = m_Options.FindIndex(o => o.text == option);
            if (i < 0 || !IsActive() || !IsInteractable())
            {
                return false;
            }
            value = i;
            return true;
        }
    }
}
