/*
 * Tells the user that a reset email was sent, showing the address from VsUI's TempEmailBuffer
 * inside a text template, and returns to the login page on close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_PasswordResetEmailSent : VsUIPage_Base, iVsUIPage
    {
        TextMeshProUGUI m_text_Explanation;
        string m_explanationTemplate;
        Button m_button_close;

        public VsUIPage_PasswordResetEmailSent() : base() {}

        public void InitCustom()
        {
            m_text_Explanation = this.GetChildComponent<TextMeshProUGUI>("Text_Explanation");
            // Keeps the label's authored text as the template, so each EnterFrom substitutes into
            // the original text and not into an address left from a previous visit.
            m_explanationTemplate = m_text_Explanation.text;
            m_button_close = this.GetChildComponent<Button>("Button_Close");
            m_button_close.onClick.AddListener(this.Button_Close);
        }

        public void Button_Close()
        {
            // Queues Login as a popup and also hides this page directly.
            VsUI.Singleton.QueuePage(VsUIPage.Login, true);
            this.Hide();
        }

        public void EnterFrom(VsUIPage _from)
        {
            // Replaces the $EMAIL_ADDRESS token in the label's original text with the buffered
            // address.
            this.m_text_Explanation.text = this.m_explanationTemplate.Replace("$EMAIL_ADDRESS", VsUI.Singleton.TempEmailBuffer);
            this.Show();
        }

        public void ExitTo(VsUIPage _to)
        {
            this.Hide();
        }

        /// <summary>
        /// The title accessor reads the child named Text_EmailSent; all of these accessors search
        /// by name on every get.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_EmailSent"); } }
        public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public Image PopupBackground { get { return GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return GetChildComponent<Image>("Image_PopupBorder"); } }
        public Button CloseButton { get { return this.GetChildComponent<Button>("Button_Close"); } }
    }
}
