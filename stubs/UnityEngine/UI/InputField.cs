// Stand-in for UnityEngine.UI.InputField and Dropdown (Unity UI): StandIn.TextEntry and StandIn.OptionList on a Text label.
namespace UnityEngine.UI
{
    public class InputField : StandIn.TextEntry
    {
        [SerializeField] private Text m_TextComponent;

        protected override void ShowText(string text)
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = text;
            }
        }
    }

    public class Dropdown : StandIn.OptionList
    {
        [SerializeField] private Text m_CaptionText;

        protected override void ShowCaption(string caption)
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = caption;
            }
        }
    }
}
