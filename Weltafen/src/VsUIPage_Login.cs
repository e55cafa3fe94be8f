/*
 * Runs the sign-in popup. It checks the typed email's format, stores it, and then either sends the
 * login request or first routes to the location-permission explanation page; coming back from that
 * page re-enters this one and sends the request. The login callback turns a timeout or particular
 * server error codes into other pages or inline error text. On success it loads agreements and
 * then either queues the terms popup or fetches prizes and opens the challenges page.
 * CustomFixedUpdate advances the slide and fade animators, and the DURATION_LOGIN_POPUP analytics
 * timer runs from enter to exit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_Login : VsUIPage_Base, iVsUIPage
    {
        CanvasGroup m_canvasGroup;
        TMP_InputField m_inputField_emailAddress;
        TMP_InputField m_inputField_password;
        VsUI_Animator_Slide m_animator_slide;
        VsUI_Animator_Fade m_animator_fade;
        TextMeshProUGUI m_text_emailAddressError;
        TextMeshProUGUI m_text_passwordError;
        /// <summary>
        /// Anchored positions recorded in InitCustom: the authored on-screen spot, and the same
        /// spot shifted one screen width to the right, which is the slide-in start.
        /// </summary>
        Vector2 m_v2_onscreen_position;
        Vector2 m_v2_right_of_screen_position;

        /// <summary>
        /// Icons returned by GetSpriteForVisibilitySettings; they are set in the inspector or
        /// replaced through SetRevealSprites.
        /// </summary>
        [SerializeField]
        Sprite Sprite_Eye_Obscure;
        [SerializeField]
        Sprite Sprite_Eye_Reveal;


        public VsUIPage_Login() : base() {}

        public void InitCustom()
        {
            // The canvas group gives the fade animator an alpha to drive; EnterFrom resets that
            // alpha to 1.
            m_canvasGroup = m_go_canvas.GetComponent<CanvasGroup>();

            this.GetButtonAndAddListener(this.m_tr_panel, "Button_SignIn", this.Button_SignIn);
            this.GetButtonAndAddListener(this.m_tr_panel, "Button_ClosePopUp", this.Button_Close);
            this.GetButtonAndAddListener(this.m_tr_panel, "Button_RegisterHere", this.Button_RegisterHere);
            // The forgot-password button is found by a child search rather than through m_tr_panel
            // like the other buttons.
            GetChildComponent<Button>("Button_ForgotPassword").onClick.AddListener(this.Button_ForgotPassword);

            m_inputField_emailAddress = this.GetInputField(this.m_tr_panel, "InputField_EmailAddress");
            m_inputField_password = this.GetInputField(this.m_tr_panel, "InputField_Password");

            m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);
            m_animator_fade = new VsUI_Animator_Fade(m_canvasGroup);

            m_text_emailAddressError = this.GetText(this.m_tr_panel, "Text_EmailAddressError");
            m_text_passwordError = this.GetText(this.m_tr_panel, "Text_PasswordError");

            m_v2_onscreen_position = m_rectTransform.anchoredPosition;
            // For example, on-screen (0, 0) with Screen.width 1080 gives (1080, 0). The width is
            // read only once here, so a later resolution change keeps the old offset.
            m_v2_right_of_screen_position = m_v2_onscreen_position + new Vector2((float)Screen.width, 0);

            // Hooks up the eye button under the password field so that a tap calls
            // SetPasswordVisibility and the icon comes from GetSpriteForVisibilitySettings.
            SetupPasswordVisibilityButtonForInputfield(m_inputField_password, SetPasswordVisibility);
        }

        private void SetupPasswordVisibilityButtonForInputfield(TMP_InputField _inputfield, FuncObscureOrReveal _func_obscureOrReveal)
        {
            Transform child_tr = _inputfield.gameObject.GetComponent<Transform>();
            // Expects a child named Button_ObscureOrReveal directly under the input field,
            // carrying a VsUI_Button_ObscureOrReveal component.
            Transform buttonObscureOrReveal_tr = child_tr.Find("Button_ObscureOrReveal");
            VsUI_Button_ObscureOrReveal buttonObscureOrReveal = buttonObscureOrReveal_tr.GetComponent<VsUI_Button_ObscureOrReveal>();
            buttonObscureOrReveal.Init(true, _func_obscureOrReveal, GetSpriteForVisibilitySettings);
        }

        private Sprite GetSpriteForVisibilitySettings(bool _b_is_visible)
        {
            if (_b_is_visible)
            {
                return this.Sprite_Eye_Reveal;
            }
            else
            {
                return this.Sprite_Eye_Obscure;
            }
        }

        private void SetInputfieldVisibility(TMP_InputField _inputfield, bool _b_is_visible)
        {
            if (_b_is_visible)
            {
                _inputfield.inputType = TMP_InputField.InputType.Password;
            }
            else
            {
                _inputfield.inputType = TMP_InputField.InputType.Standard;
            }

            // Forces the field's label to redraw so a changed input type shows at once.
            _inputfield.ForceLabelUpdate();
        }

        public void SetRevealSprites(Sprite revealIcon, Sprite obscureIcon)
        {
            this.Sprite_Eye_Reveal = revealIcon;
            this.Sprite_Eye_Obscure = obscureIcon;
        }

        public void Button_SignIn()
        {
            // A missing ExternalPlayerId triggers Reinit before anything else, even if the email
            // then fails validation.
            if (VersusManager.Singleton.ExternalPlayerId == null)
            {
                VersusManager.Singleton.Reinit();
            }

            // Old messages are cleared so only errors from this attempt stay on screen.
            m_text_emailAddressError.text = string.Empty;
            m_text_passwordError.text = string.Empty;

            VsEmailValidity _emailValidity = this.ValidateEmailAddressText(m_inputField_emailAddress.text);

            if (_emailValidity == VsEmailValidity.MissingAtSymbol)
                m_text_emailAddressError.text = "Email address is missing an '@'";
            if (_emailValidity == VsEmailValidity.MissingPeriod)
                m_text_emailAddressError.text = "Email address is missing a '.'";

            // Only the missing-@ and missing-period results get a message; any other non-valid
            // result stops here with the email error left blank.
            if (_emailValidity != VsEmailValidity.Valid)
                return;

            VersusManager.Singleton.Account.Email = m_inputField_emailAddress.text;

            // Without the permission, the explanation page is queued instead. When the user comes
            // back from it, EnterFrom calls TrySignInUser, so the request still goes out.
            if (VersusManager.Singleton.HasAllowedLocationPermission)
                this.TrySignInUser();
            else
                VsUI.Singleton.QueuePage(VsUIPage.ExplanationOfLocationPermission, true);
        }

        public void TrySignInUser()
        {
            // The spinner stays up until the login callback, which hides it first on both success
            // and failure.
            VsLoadingSpinner.Singleton.Show();
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_LOGIN);
            VersusManager.Singleton.Login(m_inputField_emailAddress.text, m_inputField_password.text, (NetRequestStatus netStatus) =>
            {
                VsLoadingSpinner.Singleton.Hide();
                if (netStatus.HasError)
                {
                    VsLogger.Log("[Full Login] Login failed! Error: " + netStatus.ToString());
                    // A timeout is recognised by this exact message text and sends the user to the
                    // TimeOut page as a full page rather than a popup.
                    if (netStatus.error.message == "Request timeout")
                    {
                        bool _b_show_as_popup = false;
                        VsUI.Singleton.QueuePage(VsUIPage.TimeOut, _b_show_as_popup);
                        return;
                    }

                    // The codes are tested in separate ifs; a code that matches none of them
                    // leaves only the log line, with no on-screen message.
                    VsServerErrorCode _errorCode = VsLogger.GetServerErrorCodeEnum(netStatus.error.code);
                    if (_errorCode == VsServerErrorCode.INVALID_APPLICATION_ID)
                    {
                        // The generic message page is filled from the layout for this code before
                        // it is queued, so it opens already set up.
                        VsUI.Singleton.GenericMessage.Setup(_errorCode);
                        VsUI.Singleton.QueuePage(VsUIPage.GenericMessage);
                    }
                    if (_errorCode == VsServerErrorCode.INVALID_REGION)
                    {
                        VsUI.Singleton.GenericMessage.Setup(_errorCode);
                        VsUI.Singleton.QueuePage(VsUIPage.GenericMessage);
                    }
                    if (_errorCode == VsServerErrorCode.AUTHENTICATION_ACCOUNT_IS_NOT_VERIFIED)
                    {
                        VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_LOGIN_EMAIL_NOT_CONFIRMED);
                        // In the not-verified case, the manager's email is stored again before the
                        // AlmostThere page opens.
                        VersusManager.Singleton.SetEmail(VersusManager.Singleton.Email);
                        VsUI.Singleton.QueuePage(VsUIPage.AlmostThere, false);
                    }
                    if (_errorCode == VsServerErrorCode.AUTHENTICATION_FAILED)
                    {
                        m_text_emailAddressError.text = "The combination of email and password does not match";
                    }
                    if (_errorCode == VsServerErrorCode.PLAYER_EXTERNALPLAYERID_ALREADY_TIED_TO_ANOTHER_ACCOUNT)
                    {
                        m_text_emailAddressError.text = "This device already has a user registered";
                    }
                }
                else
                {
                    VsLogger.Log("[Full Login] Initial log-in successful!");

                    // Copies the signed-in email to the account settings page before agreements
                    // are fetched.
                    VsUI.Singleton.AccountSettings.SetEmailAddress(VersusManager.Singleton.Email);

                    VersusManager.Singleton.GetAgreements((NetRequestStatus netStatusAgreements) =>
                    {
                        // Any pending agreement routes to the terms popup, which on accept from
                        // Login queues ChallengesAndPrizes; with no agreements, prizes are fetched
                        // first.
                        if (VersusManager.Singleton.Agreements.Length > 0)
                            VsUI.Singleton.QueuePage(VsUIPage.NewTOSPopup, true);
                        else
                        {
                            VersusManager.Singleton.GetPrizes(0, (NetRequestStatus netstatus) =>
                            {
                                // A prize-fetch error is only logged; the challenges page is
                                // queued either way.
                                if (netstatus.HasError)
                                    VsLogger.Error(netstatus.error.message);

                                VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
                            });
                        }
                    });
                }
            });
        }

        public void Button_Close()
        {
            VsUI.Singleton.QueuePage(VsUIPage.AboutWeltafen, true);
        }

        public void Button_RegisterHere()
        {
            VsUI.Singleton.QueuePage(VsUIPage.SignUpForm, true);
        }

        public void Button_ForgotPassword()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_LOGIN_FORGOT_PASSWORD);
            VsUI.Singleton.QueuePage(VsUIPage.EnterEmailResetPassword, true);
        }

        public void EnterFrom(VsUIPage from)
        {
            VsAnalyticsManager.Singleton.StartSDKEventTimer(VsAnalyticsEvent.DURATION_LOGIN_POPUP);
            // Only when from equals -1 cast to VsUIPage does the page slide in from one screen
            // width to the right over 0.15. One step runs right away rather than waiting for the
            // next CustomFixedUpdate.
            if (from == (VsUIPage)(-1))
            {
                m_animator_slide.StartTween(m_v2_right_of_screen_position, m_v2_onscreen_position, 0.15f);
                m_animator_slide.CustomFixedUpdate();
            }

            // Returning from the location-permission explanation resumes the pending sign-in with
            // the fields as typed; any other entry clears both fields.
            if (from == VsUIPage.ExplanationOfLocationPermission)
                this.TrySignInUser();
            else
            {
                m_inputField_emailAddress.text = string.Empty;
                m_inputField_password.text = string.Empty;
            }

            // Undoes the fade from ExitTo, which tweens alpha from 1 to 0.
            m_canvasGroup.alpha = 1;
            this.Show();
        }

        public void ExitTo(VsUIPage to)
        {
            VsAnalyticsManager.Singleton.EndSDKEventTimer(VsAnalyticsEvent.DURATION_LOGIN_POPUP);
            // Hide runs as the tween's completion callback, so the page stays active until the
            // 0.15 fade, stepped by CustomFixedUpdate, has finished.
            m_animator_fade.StartTween(1, 0, 0.15f, Hide);
        }

        public override void Resume()
        {
            VsAnalyticsManager.Singleton.ResumeSDKEventTimer(VsAnalyticsEvent.DURATION_LOGIN_POPUP);
        }

        public override void CustomFixedUpdate()
        {
            // Each animator is stepped only while its tween runs; the slide and the fade can both
            // advance in the same step.
            if (m_animator_slide.IsAnimating)
                m_animator_slide.CustomFixedUpdate();

            if (m_animator_fade.IsAnimating)
                m_animator_fade.CustomFixedUpdate();
        }

        public void SetPasswordVisibility(bool _b_is_visible)
        {
            this.SetInputfieldVisibility(this.m_inputField_password, _b_is_visible);
        }

        public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        /// <summary>
        /// The link accessors return the button's target graphic as text, or null when that graphic
        /// is not a TextMeshProUGUI.
        /// </summary>
        public TextMeshProUGUI RegisterHereLink { get { return this.GetChildComponent<Button>("Button_RegisterHere").targetGraphic as TextMeshProUGUI; } }
        public TextMeshProUGUI ForgotPasswordLink { get { return this.GetChildComponent<Button>("Button_ForgotPassword").targetGraphic as TextMeshProUGUI; } }
        public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }
        public TextMeshProUGUI EmailAddressErrorText { get { return GetChildComponent<TextMeshProUGUI>("Text_EmailAddressError"); } }
        public TextMeshProUGUI PasswordErrorText { get { return GetChildComponent<TextMeshProUGUI>("Text_PasswordError"); } }
        public TMP_InputField EmailAddressField { get { return GetChildComponent<TMP_InputField>("InputField_EmailAddress"); } }
        public TMP_InputField PasswordField { get { return GetChildComponent<TMP_InputField>("InputField_Password"); } }
        public Button LoginButton { get { return GetChildComponent<Button>("Button_SignIn"); } }
        public Button CloseButton { get { return GetChildComponent<Button>("Button_ClosePopUp"); } }
        public Image WeltafenLogo { get { return GetChildComponent<Image>("Image_WeltafenLogo"); } }
        public Image PopupBackground { get { return GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return GetChildComponent<Image>("Image_PopupBorder"); } }
        public Image OverlayBackground { get { return GetChildComponent<Image>("Image_OverlayBackground"); } }
    }
}
