// Stand-in for UnityEngine.UI.InputField and Dropdown (Unity UI): text entry and option choice, without a keyboard or a list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private Text m_TextComponent;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private string m_Text = "";
        [SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();
        [SerializeField] private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();
        private bool m_Focused;

        public UnityEvent<string> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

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
                    UpdateLabel();
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        protected override void OnEnable()
        {
            UpdateLabel();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            m_Focused = IsActive() && IsInteractable();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            EndEdit();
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
            EndEdit();
            return true;
        }

        private void EndEdit()
        {
            if (m_Focused)
            {
                m_Focused = false;
                m_OnEndEdit.Invoke(m_Text);
            }
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private UnityEvent<int> m_OnValueChanged = new UnityEvent<int>();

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

        public void RefreshShownValue()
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
