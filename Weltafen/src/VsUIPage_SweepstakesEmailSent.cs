/*
 * Confirms that an email was sent. On entry it puts the stored email address into the label's
 * text, and closing returns to ChallengesAndPrizes on its PrizesWon view.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
    public class VsUIPage_SweepstakesEmailSent : VsUIPage_Base, iVsUIPage
    {

        TextMeshProUGUI m_text_emailSent;
        string m_emailSentTemplate;

        public TextMeshProUGUI TitleText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_EmailSent"); }
        }

        public TextMeshProUGUI ExplanationText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_Explanation"); }
        }

        public Image PopupBackground
        {
            get { return GetChildComponent<Image>("Panel"); }
        }

        public Image PopupBorder
        {
            get { return GetChildComponent<Image>("Image_PopupBorder"); }
        }

    
        public Button CloseButton
        {
            get { return GetChildComponent<Button>("Button_Close"); }
        }

        public void InitCustom()
        {
            m_text_emailSent   = GetText(m_tr_panel, "Text_EmailSent");
            // Keeps the label's text as it was at init, so each entry substitutes into the
            // untouched template rather than into an address filled in earlier.
            m_emailSentTemplate = m_text_emailSent.text;
            GetButtonAndAddListener(m_tr_panel, "Button_Close", Button_Close);
        }

        public void Button_Close()
        {
			// Queues the page first, then switches its content to PrizesWon without a transition.
			VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
			VsUI.Singleton.ChallengesAndPrizes.SetContentViewInstant(VsContentPage.PrizesWon);
        }

        public void EnterFrom(VsUIPage _from)
        {

            // Substitutes the stored email for the "$EMAIL_ADDRESS" token in the label's original
            // text.
            m_text_emailSent.text = m_emailSentTemplate.Replace("$EMAIL_ADDRESS",VersusManager.Singleton.Email);

            Show();
        }

        public void ExitTo(VsUIPage _to)
        {
            Hide();
        }
    }
}
