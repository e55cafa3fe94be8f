/*
 * Runs the forgot-password popup: it checks the typed email address, asks the server to send a
 * reset email, and then moves to the email-sent page. InitCustom caches the field, the two buttons
 * and the error text, and wires the buttons. EnterFrom clears any previous error and shows the
 * page. ExitTo does nothing, so the close button hides the page itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_EnterEmailResetPassword : VsUIPage_Base, iVsUIPage
    {
        TMP_InputField m_inputField_EmailInput;
        Button m_button_ResetPassword;
        Button m_button_ClosePopup;
        TextMeshProUGUI m_text_EmailError;

        public VsUIPage_EnterEmailResetPassword() { }

        public void InitCustom()
        {
            m_inputField_EmailInput = GetChildComponent<TMP_InputField>("InputField_EmailAddress");           
            m_button_ResetPassword = GetChildComponent<Button>("Button_ResetPassword");
            m_button_ClosePopup = GetChildComponent<Button>("Button_ClosePopUp");
            m_text_EmailError = GetChildComponent<TextMeshProUGUI>("Text_EmailAddressError");

            m_button_ResetPassword.onClick.AddListener(Button_ResetPassword);
            m_button_ClosePopup.onClick.AddListener(Button_ClosePopup);
        }


        public void EnterFrom(VsUIPage from)
        {
            // Clears an error left from an earlier visit before the page appears.
            m_text_EmailError.text = string.Empty;
            Show();
        }

        public void ExitTo(VsUIPage to)
        {

        }


        /// <summary>
        /// The checks run in the order blank, missing '@', missing '.', and only the first failure
        /// is shown; ValidateEmailAddressText may run twice, once for each of the last two tests.
        /// </summary>
        void Button_ResetPassword()
        {
            if(m_inputField_EmailInput.text == string.Empty)
            {
                m_text_EmailError.text = "Email can't be blank";
            }else if (ValidateEmailAddressText(m_inputField_EmailInput.text) == VsEmailValidity.MissingAtSymbol)
            {
                m_text_EmailError.text = "Email address is missing an '@'";
            }else if (ValidateEmailAddressText(m_inputField_EmailInput.text) == VsEmailValidity.MissingPeriod)
            {
                m_text_EmailError.text = "Email address is missing a '.'";
            }else
            { 
                VersusManager.Singleton.SendPasswordResetEmail(m_inputField_EmailInput.text, (NetRequestStatus netStatus) =>
                {

                    // A non-critical error does not stop the flow: it falls through to the same
                    // steps as success.
                    if (netStatus.HasError)
                    {
                                                
                        // Critical errors are left to the shared handler, which ends the flow here
                        // when it reports handling them.
                        if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus))
                            return;
                    }
                    // The address is read from the field when the reply arrives and kept on VsUI
                    // for the next page.
                    VsUI.Singleton.TempEmailBuffer = m_inputField_EmailInput.text;

                    VsUI.Singleton.QueuePage(VsUIPage.PasswordResetEmailSent, true);
                });
            }

        }

        void Button_ClosePopup()
        {
            // Closing always goes to AboutWeltafen, whichever page opened this one.
            VsUI.Singleton.QueuePage(VsUIPage.AboutWeltafen, true);
            // ExitTo is empty, so the popup hides itself here instead of on exit.
            Hide();
        }

        /// <summary>
        /// These accessors look their child up by name on every read.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public TextMeshProUGUI EmailAddressErrorText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_EmailAddressError"); } }
        public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }


        public Button ResetPasswordButton { get { return this.GetChildComponent<Button>("Button_ResetPassword"); } }
        public Button CloseButton { get { return this.GetChildComponent<Button>("Button_ClosePopUp"); } }

        public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_BackgroundOverlay"); } }
        public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_PopupBorder"); } }
        public Image WeltafenLogo { get { return this.GetChildComponent<Image>("Image_WeltafenLogo"); } }

        public TMP_InputField EmailAddressInputField { get { return this.GetChildComponent<TMP_InputField>("InputField_EmailAddress"); } }


    }
}
