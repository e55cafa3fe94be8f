/*
 * Shows the terms popup, listing each pending agreement as a rich-text link. On accept, it sends
 * the game and/or Weltafen agreement acceptances and then runs a follow-up action that EnterFrom
 * chose from the page the user came from. The accept toggle must be on before any request is made,
 * and both buttons are disabled once requests start. Declining logs the user out and closes
 * Weltafen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_NewTOSPopup : VsUIPage_Base, iVsUIPage
    {
        TextMeshProUGUI m_text_TOSLabel;
        TextMeshProUGUI m_text_TOSError;
        Button m_button_AcceptButton;
        Button m_button_DeclineButton;
        Toggle m_toggle_AcceptTOS;
        /// <summary>
        /// Follow-up run after a successful or non-critical acceptance. It is set only on entry
        /// from Login or ChallengeDetails; other entries keep whatever was set last.
        /// </summary>
        Action m_a_OnAcceptTOS;

        public VsUIPage_NewTOSPopup() : base() {}

        public void InitCustom()
        {
            m_text_TOSLabel = GetChildComponent<TextMeshProUGUI>("Text_TOS");
            m_text_TOSError = GetChildComponent<TextMeshProUGUI>("Text_TOSError");
            m_button_AcceptButton = GetChildComponent<Button>("Button_Accept");
            m_button_DeclineButton = GetChildComponent<Button>("Button_Decline");
            m_toggle_AcceptTOS = GetChildComponent<Toggle>("Toggle_AcceptTOS");
            // Listeners are added once here rather than on each entry, so reopening the page adds
            // no duplicates.
            m_button_AcceptButton.onClick.AddListener(Button_Accept);
            m_button_DeclineButton.onClick.AddListener(Button_Decline);
        }

        private void Button_Accept()
        {
            // With the toggle off, only the error text changes; the buttons stay usable and no
            // request is sent.
            if (m_toggle_AcceptTOS.isOn == false)
            {
                m_text_TOSError.text = "Please agree to our terms";
                return;
            }

            // Disabling both buttons keeps a second tap from sending duplicate requests; EnterFrom
            // enables them again.
            m_button_AcceptButton.interactable = false;
            m_button_DeclineButton.interactable = false;

            // These two lists are read separately from the combined Agreements list that EnterFrom
            // uses to build the label.
            bool bHasGameAgreements = VersusManager.Singleton.GameAgreements.Length > 0;
            bool bHasWeltafenAgreements = VersusManager.Singleton.WeltafenAgreements.Length > 0;

            // Game agreements are accepted before Weltafen agreements, one after the other. An
            // error that HandleCriticalAPIErrors does not treat as critical falls through, and the
            // chain continues.
            if (bHasGameAgreements && bHasWeltafenAgreements)
            {
                VersusManager.Singleton.AcceptGameAgreements((NetRequestStatus netStatusGameAgreements) =>
                {
                    if (netStatusGameAgreements.HasError)
                    {
                        // When HandleCriticalAPIErrors returns true, the chain ends here and the
                        // Weltafen request is never sent.
                        if (VsUI.Singleton.HandleCriticalAPIErrors(netStatusGameAgreements))
                            return;
                    }

                    VersusManager.Singleton.AcceptWeltafenAgreements((NetRequestStatus netStatusWeltafenAgreements) =>
                    {
                        if (netStatusWeltafenAgreements.HasError)
                        {
                            if (VsUI.Singleton.HandleCriticalAPIErrors(netStatusWeltafenAgreements))
                                return;
                        }

                        // Reached after both requests, including when either one returned a
                        // non-critical error.
                        if (this.m_a_OnAcceptTOS != null)
                            this.m_a_OnAcceptTOS();
                    });
                });
            }
            else if (bHasGameAgreements)
            {
                VersusManager.Singleton.AcceptGameAgreements((NetRequestStatus netStatus) =>
                {
                    if (netStatus.HasError)
                    {
                        if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus))
                            return;
                    }

                    if (this.m_a_OnAcceptTOS != null)
                        this.m_a_OnAcceptTOS();
                });
            }
            else if (bHasWeltafenAgreements)
            {
                VersusManager.Singleton.AcceptWeltafenAgreements((NetRequestStatus netStatus) =>
                {
                    if (netStatus.HasError)
                    {
                        if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus))
                            return;
                    }

                    if (this.m_a_OnAcceptTOS != null)
                        this.m_a_OnAcceptTOS();
                });
            }
            else
            {
                // With nothing to accept, the page just hides and m_a_OnAcceptTOS is not run.
                this.Hide();
            }
        }

        private void Button_Decline()
        {
            // Logs out first, then closes Weltafen entirely rather than going back to an earlier
            // page.
            VersusManager.Singleton.Logout();
            VsUI.Singleton.CloseWeltafen();
        }

        public void EnterFrom(VsUIPage from)
        {
            if (from == VsUIPage.Login)
            {
                // From Login, accepting goes on to the challenges page; from ChallengeDetails,
                // accepting only hides this popup.
                this.m_a_OnAcceptTOS = () =>
                {
                    VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
                };
            }
            else if (from == VsUIPage.ChallengeDetails)
            {
                this.m_a_OnAcceptTOS = Hide;
            }

            // On every entry the toggle is hidden and unchecked and the buttons are enabled again,
            // undoing the state a previous accept left behind.
            m_toggle_AcceptTOS.gameObject.SetActive(false);
            m_button_AcceptButton.interactable = true;
            m_button_DeclineButton.interactable = true;
            m_toggle_AcceptTOS.isOn = false;

            JSONDoc[] agreements = VersusManager.Singleton.Agreements;

            if (agreements.Length > 0)
            {
                // The label is built from each agreement's url and label fields. For example, two
                // entries A and B give the black word Accept, then link A, a comma and space, then
                // link B, with no separator after the last; each link id is that agreement's url.
                this.m_text_TOSLabel.text = "<color=black>Accept</color> ";
                m_toggle_AcceptTOS.gameObject.SetActive(true);
                for (int cnt = 0; cnt < agreements.Length; cnt++)
                {
                    this.m_text_TOSLabel.text += "<link=\"" + agreements[cnt].url + "\">" + agreements[cnt].label + "</link>";
                    if (cnt != agreements.Length - 1)
                        this.m_text_TOSLabel.text += ", ";
                }
            }
            else
            {
                // With no agreements the toggle stays hidden, so Accept can never get past the
                // toggle check.
                this.m_text_TOSError.text = "No ToS documents found";
            }

            this.Show();
        }

        public void ExitTo(VsUIPage to)
        {
            this.Hide();
        }

        /// <summary>
        /// These accessors search the children by name on every get instead of using the cached
        /// fields.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI ExplanationText { get { return GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public TextMeshProUGUI ErrorText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_TOSError"); } }
        public TextMeshProUGUI TOSLinkText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_TOS"); } }
        public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }
        public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_BorderPopup"); } }
        public Image BackgroundOverlay { get { return this.GetChildComponent<Image>("Image_BackgroundOverlay"); } }
        public Image WeltafenLogo { get { return this.GetChildComponent<Image>("Image_WeltafenLogo"); } }
        public Image CheckBox { get { return GetChildComponent<Image>("Image_CheckBox"); } }
        public Image CheckBoxCheck { get { return GetChildComponent<Image>("Image_CheckMark"); } }
        public Button AcceptButton { get { return GetChildComponent<Button>("Button_Accept"); } }
        public Button DeclineButton { get { return GetChildComponent<Button>("Button_Decline"); } }
    }
}
