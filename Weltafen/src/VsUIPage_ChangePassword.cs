/*
 * Runs the change-password dialog: it validates three password fields, sends the change request,
 * and then routes to a success page or shows errors under the fields. InitCustom caches the canvas
 * group, fields and error texts, wires both buttons, builds a delay animator and a fade animator
 * over the canvas group, and hooks an eye button on each field to a visibility setter. Entering
 * waits one fade length and then fades in; leaving fades out and hides when the tween ends. Both
 * animators advance only while the owner calls CustomFixedUpdate each fixed step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;

namespace Weltafen
{
    public class VsUIPage_ChangePassword : VsUIPage_Base, iVsUIPage
    {
        /// <summary>
        /// Used both as the wait before fading in and as the length of each fade, in seconds.
        /// </summary>
        const float F_FADE_DURATION = 0.15f;


        CanvasGroup m_canvasGroup;
        TMP_InputField m_inputfield_oldPassword;
        TMP_InputField m_inputfield_newPassword;
        TMP_InputField m_inputfield_confirmPassword;

        TextMeshProUGUI m_text_errorOldPassword;
        TextMeshProUGUI m_text_errorNewPassword;
        TextMeshProUGUI m_text_errorConfirmPassword;



        VsUI_Animator m_animator_delayBeforeFadeIn;
        VsUI_Animator_Fade m_animator_fade;


        /// <summary>
        /// Eye icons chosen by GetSpriteForVisibilitySettings; they can be set in the inspector or
        /// replaced through SetRevealSprites.
        /// </summary>
        [SerializeField] Sprite Sprite_Eye_Obscure;
        [SerializeField] Sprite Sprite_Eye_Reveal;


        public VsUIPage_ChangePassword()
        {

        }

        #region iVsUIPage interface
        public void InitCustom()
        {
            // The canvas group must be fetched before the fade animator below is built on it.
            m_canvasGroup = m_tr_panel.GetComponent<CanvasGroup>();


            // Cache Inputfields
            m_inputfield_oldPassword = GetInputField(m_tr_panel, "InputField_OldPassword");
            m_inputfield_newPassword = GetInputField(m_tr_panel, "InputField_NewPassword");
            m_inputfield_confirmPassword = GetInputField(m_tr_panel, "InputField_ConfirmPassword");
           

            // Hook up buttons
            GetButtonAndAddListener(m_tr_panel, "Button_ChangePassword", Button_ChangePassword);
            GetButtonAndAddListener(m_tr_panel, "Button_Cancel", Button_Cancel);


            // Cache error Texts
            m_text_errorOldPassword = GetText(m_tr_panel, "Text_OldPasswordError");
            m_text_errorNewPassword = GetText(m_tr_panel, "Text_NewPasswordError");
            m_text_errorConfirmPassword = GetText(m_tr_panel, "Text_ConfirmPasswordError");


          

            // Create animators
            m_animator_delayBeforeFadeIn = new VsUI_Animator();
            // The fade animator drives the alpha of the canvas group cached above.
            m_animator_fade = new VsUI_Animator_Fade(m_canvasGroup);

            // Hook up password visibility buttons            
            SetupPasswordVisibilityButtonForInputfield(m_inputfield_oldPassword, SetOldPasswordVisibility);
            SetupPasswordVisibilityButtonForInputfield(m_inputfield_newPassword, SetNewPasswordVisibility);
            SetupPasswordVisibilityButtonForInputfield(m_inputfield_confirmPassword, SetConfirmPasswordVisibility);
        }


        /// <summary>
        /// Each input field must have a child named Button_ObscureOrReveal carrying
        /// VsUI_Button_ObscureOrReveal; that button gets its starting flag, the setter to call and
        /// the sprite picker.
        /// </summary>
        void SetupPasswordVisibilityButtonForInputfield(TMP_InputField _inputfield, FuncObscureOrReveal _func_obscureOrReveal)
        {
            Transform t = _inputfield.transform.Find("Button_ObscureOrReveal");
            VsUI_Button_ObscureOrReveal click_handler = t.GetComponent<VsUI_Button_ObscureOrReveal>();
            click_handler.Init(true, _func_obscureOrReveal, GetSpriteForVisibilitySettings);
        }


        /// <summary>
        /// true gives the reveal sprite, false the obscure sprite.
        /// </summary>
        Sprite GetSpriteForVisibilitySettings(bool _b_is_visible)
        {
            if (_b_is_visible) return Sprite_Eye_Reveal;
            return Sprite_Eye_Obscure;
        }


        public void SetRevealSprites(Sprite revealIcon, Sprite obscureIcon)
        {
            Sprite_Eye_Reveal = revealIcon;
            Sprite_Eye_Obscure = obscureIcon;
        }


        /// <summary>
        /// Every check runs rather than stopping at the first failure, so several fields can show
        /// an error at once, and a later check overwrites an earlier message on the same text.
        /// Example: new "abcdef" with confirm empty gives the confirm text the length message
        /// first, then the mismatch check replaces it with "Passwords do not match".
        /// </summary>
        public void Button_ChangePassword()
        {
            // Clearing first means only errors from this attempt remain visible.
            m_text_errorNewPassword.text = string.Empty;
            m_text_errorOldPassword.text = string.Empty;
            m_text_errorConfirmPassword.text = string.Empty;

            bool b_oldPassword_isValid = string.IsNullOrEmpty(m_inputfield_oldPassword.text) == false;
            bool b_newPassword_isValid = string.IsNullOrEmpty(m_inputfield_newPassword.text) == false;
            bool b_confirmPassword_isValid = string.IsNullOrEmpty(m_inputfield_confirmPassword.text) == false;

            // Compared exactly, so two strings that differ only in case or trailing spaces do not
            // match.
            bool b_passwordsMatch = (m_inputfield_newPassword.text == m_inputfield_confirmPassword.text);
            
            bool b_fail = false;

            // check minimum length
            int minLength = 6;

            // An empty new password fails here and again in the empty check below, both writing
            // the same message.
            if (m_inputfield_newPassword.text.Length < minLength)
            {
                m_text_errorNewPassword.text = string.Format("Password must contain at least {0} characters", minLength);
                b_fail = true;
            }



            if (b_oldPassword_isValid == false)
            {
                m_text_errorOldPassword.text = string.Format("Password must contain at least {0} characters", minLength);
                b_fail = true;
            }

            if (b_newPassword_isValid == false)
            {
                m_text_errorNewPassword.text = string.Format("Password must contain at least {0} characters", minLength);
                b_fail = true;
            }

            if (b_confirmPassword_isValid == false)
            {
                m_text_errorConfirmPassword.text = string.Format("Password must contain at least {0} characters", minLength);
                b_fail = true;
            }

            if (b_passwordsMatch == false)
            {
                m_text_errorConfirmPassword.text = "Passwords do not match";
                b_fail = true;
            }


            // Any failed check stops here, so no request is sent and the spinner is never shown.
            if (b_fail)
            {
                return;
            }
                


            // The spinner stays up until the request callback, which hides it before looking at
            // the result.
            VsLoadingSpinner.Singleton.Show();

            // The account email comes from VersusManager, not from the dialog; all three field
            // values are sent.
            VersusManager.Singleton.ChangePassword(VersusManager.Singleton.Email, m_inputfield_oldPassword.text, m_inputfield_newPassword.text, m_inputfield_confirmPassword.text, (NetRequestStatus netStatus) =>
            {
                VsLoadingSpinner.Singleton.Hide();

                if (netStatus.HasError)
                {
                    VsLogger.Log("[Change Password] Failed! Error: " + netStatus.ToString());
                    // When the shared handler deals with the error itself, no field message is
                    // written.
                    if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus))
                        return;

                    VsServerErrorCode e = VsLogger.GetServerErrorCodeEnum(netStatus.error.code);                    

                    // Only AUTHENTICATION_FAILED maps to a visible message; other server codes
                    // leave the cleared error texts empty.
                    switch (e)
                    {
                        case VsServerErrorCode.AUTHENTICATION_FAILED:
                            m_text_errorOldPassword.text = "Incorrect password";
                            break;
                    }
                }
                else
                {
                    VsLogger.Log("[Change Password] Successful!");

                    VsUI.Singleton.QueuePage(VsUIPage.PasswordChangedSuccessfully, true);
                }
            });
        }



        public void Button_Cancel()
        {
            VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
        }



        public void EnterFrom(VsUIPage from)
        {
            // Fading in starts only after a wait equal to one fade length.
            DelayBeforeFadeIn(F_FADE_DURATION);
          
        }



        public void ExitTo(VsUIPage to)
        {
            FadeOut(F_FADE_DURATION);
        }


        void DelayBeforeFadeIn(float _f_delay)
        {
            m_animator_delayBeforeFadeIn.StartTween(_f_delay, StartFadeIn);
        }


        void StartFadeIn()
        {
            FadeIn(F_FADE_DURATION);
        }


        /// <summary>
        /// Starts the 0-to-1 alpha tween, applies a first step at once, then shows the page; later
        /// steps come from CustomFixedUpdate.
        /// </summary>
        void FadeIn(float f_duration = F_FADE_DURATION)
        {
            m_animator_fade.StartTween(0, 1, F_FADE_DURATION);
            m_animator_fade.CustomFixedUpdate();
            Show();
        }


        /// <summary>
        /// Alpha goes from 1 to 0 and Hide is passed as the tween's completion callback, so the
        /// page stays visible until the fade ends.
        /// </summary>
        void FadeOut(float f_duration = F_FADE_DURATION)
        {
            m_animator_fade.StartTween(1, 0, F_FADE_DURATION, Hide);
            m_animator_fade.CustomFixedUpdate();
        }


        /// <summary>
        /// Each animator is advanced only while it reports that it is animating.
        /// </summary>
        public override void CustomFixedUpdate()
        {
            if (m_animator_delayBeforeFadeIn.IsAnimating) m_animator_delayBeforeFadeIn.CustomFixedUpdate();
            if (m_animator_fade.IsAnimating) m_animator_fade.CustomFixedUpdate();
        }
        #endregion iVsUIPage interface



        public void SetOldPasswordVisibility(bool _b_is_visible)
        {
            SetInputfieldVisibility(m_inputfield_oldPassword, _b_is_visible);
        }


        public void SetNewPasswordVisibility(bool _b_is_visible)
        {
            SetInputfieldVisibility(m_inputfield_newPassword, _b_is_visible);
        }


        public void SetConfirmPasswordVisibility(bool _b_is_visible)
        {
            SetInputfieldVisibility(m_inputfield_confirmPassword, _b_is_visible);
        }


        /// <summary>
        /// true sets the field to the Password input type and false to Standard; ForceLabelUpdate
        /// redraws the current text in the new mode.
        /// </summary>
        void SetInputfieldVisibility(TMP_InputField _inputfield, bool _b_is_visible)
        {
            if (_b_is_visible)
            {
                _inputfield.inputType = TMP_InputField.InputType.Password;                
            }
            else
            {
                _inputfield.inputType = TMP_InputField.InputType.Standard;
            }
            _inputfield.ForceLabelUpdate();
        }


        #region Properties
        /// <summary>
        /// These accessors do a fresh child lookup by name on each read.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }
        public TextMeshProUGUI NewPasswordErrorText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_NewPasswordError"); } }
        public TextMeshProUGUI OldPasswordErrorText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_OldPasswordError"); } }
        public TextMeshProUGUI ConfirmPasswordErrorText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_ConfirmPasswordError"); } }

        public TMP_InputField OldPasswordInputField { get { return this.GetChildComponent<TMP_InputField>("InputField_OldPassword"); } }
        public TMP_InputField NewPasswordInputField { get { return this.GetChildComponent<TMP_InputField>("InputField_NewPassword"); } }
        public TMP_InputField ConfirmPasswordInputField { get { return this.GetChildComponent<TMP_InputField>("InputField_ConfirmPassword"); } }

        public Button ChangePasswordButton { get { return this.GetChildComponent<Button>("Button_ChangePassword"); } }
        public Button CancelButton { get { return this.GetChildComponent<Button>("Button_Cancel"); } }

        public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_PopupBorder"); } }
        public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_DimmedBackground"); } }
        public Image WeltafenLogo { get { return this.GetChildComponent<Image>("Image_WeltafenLogo"); } }

        #endregion Properties
    }

}
