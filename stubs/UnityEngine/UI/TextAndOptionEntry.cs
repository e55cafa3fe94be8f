// What the stand-ins of Unity UI's InputField and Dropdown and of TextMesh Pro's TMP_InputField and TMP_Dropdown share
// (stand-in only, no such class in either library): text entry and option choice, without a keyboard or a list; each
// shows its text or caption on its own kind of label.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public abstract class TextEntry : Selectable
    {
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();
        [SerializeField] private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();
        private bool m_Focused;

        public UnityEvent<string> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int characterLimit { get { return m_CharacterLimit; } }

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

        // The label shows the text; the placeholder shows while it is empty.
        public void ForceLabelUpdate()
        {
            ShowText(m_Text);
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }

        protected abstract void ShowText(string text);

        // The keyboard's done key, before the edit ends.
        protected virtual void Submit() { }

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
            Submit();
            DeactivateInputField();
            return true;
        }
    }

    public abstract class OptionList : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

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
            ShowCaption(m_Options.Count > 0 ? m_Options[Math.Clamp(m_Value, 0, m_Options.Count - 1)].text : "");
        }

        protected abstract void ShowCaption(string caption);

        protected override void Start()
        {
            RefreshShownValue();
        }

        // The player picks the option with that text.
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
