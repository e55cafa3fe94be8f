/*
 * Runs the account sign-up popup. InitCustom finds the child widgets and builds three animators.
 * EnterFrom slides the page in and fetches the terms-of-service agreements to build a linked
 * label. Button_SignUp checks the password, terms, birthday and email, and writes one error line
 * per field. Only when all four checks pass does CreateAccount send the request; its callback
 * either queues the AlmostThere page or writes a server error into a field. InitCustom must run
 * before EnterFrom, ExitTo or any button handler, because they all use the fields it sets, and the
 * animators only move when the owner calls CustomFixedUpdate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
 
namespace Weltafen
{
    public class VsUIPage_SignUpForm : VsUIPage_Base, iVsUIPage
    {
		// Animators
		VsUI_Animator_Slide m_animator_page_slide;
		VsUI_Animator_Fade m_animator_page_fade;
		/// <summary>
		/// Moves only the SlidingRoot contents under the mask, separately from the page-wide slide
		/// and fade above.
		/// </summary>
		VsUI_Animator_Slide m_animator_elements_slide;

		// Elements
		CanvasGroup m_canvas_group;

		RectTransform m_rectTr_slidingRoot;

		Button		m_button_Signup;

        TMP_InputField m_inputField_EmailAddress;
        TMP_InputField m_inputField_Password;

        VsUI_NativeBirthdayPicker m_inputField_Birthday;

        Toggle				m_toggle_AcceptTOS;

        TextMeshProUGUI		m_text_EmailAddressError;
        TextMeshProUGUI     m_text_BirthdayError;
        TextMeshProUGUI     m_Text_PasswordError;
        TextMeshProUGUI		m_Text_TOSError;

        TextMeshProUGUI     m_text_TOSLabel;

        TextMeshProUGUI     m_text_CharLimitText;

		Dropdown            m_Dropdown_YearDropdown;
        Dropdown            m_Dropdown_MonthDropdown;
        Dropdown            m_Dropdown_DayDropdown;

        /// <summary>
        /// Properties like this one call GetChildComponent on every access and cache nothing; the
        /// m_ fields hold references resolved once in InitCustom.
        /// </summary>
        public TextMeshProUGUI TitleText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_Title"); }
        }

        public TextMeshProUGUI BirthdayPlaceholder
        {
            // Depends on BirthdayPicker, so it needs a picker among the children that has a child
            // named "Placeholder".
            get { return BirthdayPicker.transform.Find("Placeholder").GetComponent<TextMeshProUGUI>(); }
        }

        public TextMeshProUGUI TOSLinkText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_TOS"); }
        } 


        public TextMeshProUGUI EmailAddressErrorText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_EmailAddressError"); }
        }
        public TextMeshProUGUI PasswordErrorText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_PasswordError"); }
        }

        public TextMeshProUGUI BirthdayErrorText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_BirthdayError"); }
        }

        public TextMeshProUGUI ToSErrorText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_TOSError"); }
        }

        public TextMeshProUGUI PoweredByText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); }
        }

        public TMP_InputField EmailAddressField
        {
            get { return GetChildComponent<TMP_InputField>("InputField_EmailAddress"); }
        }
        public TMP_InputField PasswordField
        {
            get { return GetChildComponent<TMP_InputField>("InputField_Password"); }
        }


        public VsUI_NativeBirthdayPicker BirthdayPicker
        {
            // GetComponentInChildren returns the first matching picker, so this assumes the
            // hierarchy holds just one.
            get { return GetComponentInChildren<VsUI_NativeBirthdayPicker>(); }
        }

        public Button SignUpButton
        {
            get { return GetChildComponent<Button>("Button_SignUp"); }
        }
        
        public Button CloseButton
        {
            get { return GetChildComponent<Button>("Button_ClosePopUp"); }
        }

        public Image WeltafenLogo 
        {
            get { return GetChildComponent<Image>("Image_WeltafenLogo"); }
        }

        public Image PopupBackground
        {
            get { return GetChildComponent<Image>("Panel"); }
        }

        public Image PopupBorder
        {
            get { return GetChildComponent<Image>("Image_BorderPopup"); }
        }

        public Image CheckBox
        {
            get { return GetChildComponent<Image>("Image_CheckBox"); }
        }

        public Image CheckBoxCheck
        {
            get { return GetChildComponent<Image>("Image_CheckMark"); }
        }

        VsTapDetector m_tapDetector_inputField_EmailAddress;
        VsTapDetector m_tapDetector_inputField_Password;

        /// <summary>
        /// Computed once in InitCustom from the page's anchored position and the screen width at
        /// that moment.
        /// </summary>
        Vector2 m_v2_onscreen_position;
        Vector2 m_v2_left_of_screen_position;
        Vector2 m_v2_right_of_screen_position;

        /// <summary>
        /// Returned by GetSpriteForVisibilitySettings; SetRevealSprites can replace both at run
        /// time.
        /// </summary>
        [SerializeField] private Sprite Sprite_Eye_Obscure;
        [SerializeField] private Sprite Sprite_Eye_Reveal;

        /// <summary>
        /// Resolves every cached reference and wires the listeners; each method below reads these
        /// fields, so this must run first.
        /// </summary>
        public void InitCustom()
        {
 			m_canvas_group             = m_tr_panel.GetComponent<CanvasGroup>();
            Transform tr_mask          = m_tr_panel.Find("Mask");
            // SlidingRoot sits under Mask; its children are searched there, while the close button
            // hangs directly off the panel.
            Transform tr_slidingRoot   = tr_mask.Find("SlidingRoot");

			m_rectTr_slidingRoot       = tr_slidingRoot.GetComponent<RectTransform>();
            m_button_Signup            = GetButtonAndAddListener(tr_slidingRoot, "Button_SignUp", Button_SignUp);

            GetButtonAndAddListener(m_tr_panel, "Button_ClosePopUp", Button_Close);

			m_inputField_EmailAddress  = GetInputField(tr_slidingRoot, "InputField_EmailAddress");
			m_inputField_Password      = GetInputField(tr_slidingRoot, "InputField_Password");
            m_inputField_Birthday      = GetChildComponent<VsUI_NativeBirthdayPicker>("Datepicker_Birthday");
            m_toggle_AcceptTOS         = GetToggle(tr_slidingRoot, "Toggle_AcceptTOS");
            m_toggle_AcceptTOS.onValueChanged.AddListener(Toggle_AcceptTOS);

			m_text_EmailAddressError   = GetChildComponent<TextMeshProUGUI>("Text_EmailAddressError");
			m_Text_PasswordError       = GetChildComponent<TextMeshProUGUI>("Text_PasswordError");
            m_text_BirthdayError       = GetChildComponent<TextMeshProUGUI>("Text_BirthdayError");
            m_text_CharLimitText       = GetChildComponent<TextMeshProUGUI>("Text_PasswordCharLimit");
			m_Text_TOSError            = GetChildComponent<TextMeshProUGUI>("Text_TOSError");
            m_text_TOSLabel            = GetChildComponent<TextMeshProUGUI>("Text_TOS");

            m_Dropdown_YearDropdown  = GetChildComponent<Dropdown>("Dropdown_Year");
            m_Dropdown_MonthDropdown = GetChildComponent<Dropdown>("Dropdown_Month");
            m_Dropdown_DayDropdown   = GetChildComponent<Dropdown>("Dropdown_Day");

            // The birthday value comes from the native picker, so these dropdowns stay hidden.
            m_Dropdown_DayDropdown.gameObject.SetActive(false);
            m_Dropdown_MonthDropdown.gameObject.SetActive(false);
            m_Dropdown_YearDropdown.gameObject.SetActive(false);

			// The page slide and fade act on the whole page, and the elements slide acts only on
			// SlidingRoot, so the exits can animate them differently.
			m_animator_page_slide = new VsUI_Animator_Slide(m_rectTransform);
			m_animator_page_fade = new VsUI_Animator_Fade(m_canvas_group);
			m_animator_elements_slide  = new VsUI_Animator_Slide(m_rectTr_slidingRoot);

			m_v2_onscreen_position = m_rectTransform.anchoredPosition;
			// The off-screen points are one screen width to either side; for example, with
			// anchored position (0,0) and a width of 1080, left is (-1080,0) and right is
			// (1080,0).
			m_v2_left_of_screen_position = m_v2_onscreen_position - new Vector2(Screen.width, 0);
            m_v2_right_of_screen_position = m_v2_onscreen_position + new Vector2(Screen.width, 0);

            // The tap detectors only report taps to analytics and do not affect validation.
            m_tapDetector_inputField_EmailAddress = GetTapDetector(tr_slidingRoot, "InputField_EmailAddress");
            m_tapDetector_inputField_EmailAddress.onTapped += OnTapEmailAddress;

            m_tapDetector_inputField_Password = GetTapDetector(tr_slidingRoot, "InputField_Password");
            m_tapDetector_inputField_Password.onTapped += OnTapPassword;

            // Hooks the eye button inside the password field to SetPasswordVisibility and to the
            // sprite chooser below.
            SetupPasswordVisibilityButtonForInputfield(m_inputField_Password, SetPasswordVisibility);
        }

        void SetupPasswordVisibilityButtonForInputfield(TMP_InputField _inputfield, FuncObscureOrReveal _func_obscureOrReveal)
        {
            var tr_obscure_or_reveal_button = _inputfield.gameObject.GetComponent<Transform>();
            var tr_obscure_or_reveal_button_tr = tr_obscure_or_reveal_button.Find("Button_ObscureOrReveal");
            var tr_obscure_or_reveal_button_script = tr_obscure_or_reveal_button_tr.GetComponent<VsUI_Button_ObscureOrReveal>();
             
            // The sprite lambda calls GetSpriteForVisibilitySettings on each use, so sprites set
            // later through SetRevealSprites are picked up.
            tr_obscure_or_reveal_button_script.Init(
                true,
                (_b_is_visible) => _func_obscureOrReveal(_b_is_visible),
                (_b_is_visible) => GetSpriteForVisibilitySettings(_b_is_visible)
            );
        }

		Sprite GetSpriteForVisibilitySettings(bool _b_is_visible)
        {
            if (_b_is_visible)
            {
                return Sprite_Eye_Reveal;
            }
            else
            {
                return Sprite_Eye_Obscure;
            }
        }

        void SetInputfieldVisibility(TMP_InputField _inputfield, bool _b_is_visible)
        {
            if (_b_is_visible)
                _inputfield.inputType = TMP_InputField.InputType.Password; 
            else
                _inputfield.inputType = TMP_InputField.InputType.Standard;
           
            // Rebuilds the shown text so the change of input type appears at once rather than on
            // the next edit.
            _inputfield.ForceLabelUpdate(); 
        }

        public void SetRevealSprites(Sprite revealIcon, Sprite obscureIcon)
        {
            Sprite_Eye_Reveal = revealIcon;
            Sprite_Eye_Obscure = obscureIcon;
        }


        // Analytics
        void OnTapEmailAddress()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_EMAIL_ADDRESS);
        }

        void OnTapPassword()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_PASSWORD);
        }

        void OnTapConfirmPassword()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_CONFIRM_PASSWORD);
        }

        void Toggle_AcceptTOS(bool _b_value)
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_ACCEPT_TOS);
        }

        /// <summary>
        /// Runs every check even after one fails, so all field errors show together on a single
        /// tap.
        /// </summary>
        void Button_SignUp()
        {

            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SIGNUP_SUBMIT);
            // Clears the errors from the previous tap first; otherwise a field the user has fixed
            // would keep its old message.
            m_text_EmailAddressError.text   = string.Empty;
            m_Text_PasswordError.text       = string.Empty;
            m_Text_TOSError.text            = string.Empty;
            m_text_BirthdayError.text       = string.Empty;

            VsPasswordValidity e_password_validity = ValidatePasswordText(PasswordField.text);

            bool b_password_is_valid = e_password_validity == VsPasswordValidity.Valid ;

            // The character-limit hint is hidden while a password error shows, so the two texts
            // never appear together.
            if (e_password_validity == VsPasswordValidity.Missing) {
                m_text_CharLimitText.gameObject.SetActive(false);
                m_Text_PasswordError.text = "Please enter a password.";
            }
            if (e_password_validity == VsPasswordValidity.TooShort) {
                m_text_CharLimitText.gameObject.SetActive(false);
                m_Text_PasswordError.text = "Password must contain at least 6 characters.";
            }
            if (e_password_validity == VsPasswordValidity.Valid) {
                m_text_CharLimitText.gameObject.SetActive(true);
            }
                
            bool b_acceptToS = m_toggle_AcceptTOS.isOn;
            if (!b_acceptToS)
            {
                m_Text_TOSError.text = "Please agree to our terms.";
            }

            // A birthday counts as given only once the native dialog has returned a date.
            bool b_has_valid_date = m_inputField_Birthday.DateRetrievedFromNativeDialogPicker;
            bool b_is_current_year = IsBirthdayCurrentYear();

            if (!b_has_valid_date)
            {
                m_text_BirthdayError.text = "Please enter a date of birth";
            }

            // This check runs after the missing-date check, so when both hold, this message
            // overwrites the earlier one.
            if (b_is_current_year)
            {
                m_text_BirthdayError.text = "Please enter a valid date of birth";
            }

            bool b_valid_birthday = b_has_valid_date && !b_is_current_year;

            VsEmailValidity e_email_validity = ValidateEmailAddressText(m_inputField_EmailAddress.text);

            bool b_email_is_valid = e_email_validity == VsEmailValidity.Valid;

            // Only these two email results get a message here; the other non-Valid results leave
            // the error line empty.
            if (e_email_validity == VsEmailValidity.MissingAtSymbol) {
                m_text_EmailAddressError.text = "Email address is missing an '@'";
            }
            
            if (e_email_validity == VsEmailValidity.MissingPeriod) {
                m_text_EmailAddressError.text = "Email address is missing a '.'";
            }

            // All four flags must be true; any single failure stops before a request is sent.
            bool b_filled_out_correctly = b_password_is_valid && b_acceptToS && b_valid_birthday && b_email_is_valid;

            if (b_filled_out_correctly)
            {
                CreateAccount();
            }
        }

        void Button_Close()
        {
            // Closing the form queues the AboutWeltafen page.
            VsUI.Singleton.QueuePage(VsUIPage.AboutWeltafen, true);
        }
        /// <summary>
        /// Starts the duration timer that ExitTo ends and Resume resumes.
        /// </summary>
        public void EnterFrom(VsUIPage from)
        {
            VsAnalyticsManager.Singleton.StartSDKEventTimer(VsAnalyticsEvent.DURATION_SIGNUP_POPUP);
            m_animator_page_slide.StartTween(m_v2_right_of_screen_position, m_v2_onscreen_position, (0.15f) * 1f);
            // Advances the tween one step at once instead of waiting for the next
            // CustomFixedUpdate.
            m_animator_page_slide.CustomFixedUpdate();
            // Undoes what an exit to AlmostThere leaves behind (contents slid left and alpha faded
            // to 0), so a later entry shows the form again.
            m_rectTr_slidingRoot.anchoredPosition = m_v2_onscreen_position;
            m_canvas_group.alpha = 1;

            Show();
            // The toggle stays hidden until the agreements arrive. If the request fails or returns
            // none, it stays hidden and Button_SignUp keeps failing the terms check.
            m_toggle_AcceptTOS.gameObject.SetActive(false);
            VersusManager.Singleton.GetAgreements( (NetRequestStatus netStatus) =>
            {
                if ( netStatus.HasError )
                {
                    m_Text_TOSError.text = "Error receiving TOS documents";
                }
                else
                {
                    JSONDoc[] tos_list = VersusManager.Singleton.Agreements;
                    if ( tos_list.Length > 0 )
                    {
                        m_text_TOSLabel.text = "<color=black>" + "Accept" + "</color> " ;
                        m_toggle_AcceptTOS.gameObject.SetActive(true);
                        for ( int i = 0; i < tos_list.Length; i++ )
                        {
                            // Appends each agreement as a TextMeshPro link tag around its label,
                            // separated by commas; for two documents the label reads "Accept A,
                            // B", with A and B each linked to their url.
                            m_text_TOSLabel.text += ( "<link=\"" + tos_list[i].url + "\">" + tos_list[i].label + "</link>" );
                            if ( i != tos_list.Length - 1 )
                            {
                                m_text_TOSLabel.text += ", " ;
                            }
                        }
                    }
                    else
                    {
                        m_Text_TOSError.text = "No ToS documents found";
                    }
                }
            });
		}
		public void ExitTo(VsUIPage to)
		{
            VsAnalyticsManager.Singleton.EndSDKEventTimer(VsAnalyticsEvent.DURATION_SIGNUP_POPUP);

            // Going to AlmostThere fades the page out and slides the contents left over 0.5 s, and
            // Hide runs when the slide ends. Any other target slides the whole page back to the
            // right in 0.15 s and then hides.
            if (to == VsUIPage.AlmostThere)
            {
                m_animator_page_fade.StartTween(1.0f, 0.0f, 0.5f);
                m_animator_page_fade.CustomFixedUpdate();
				m_animator_elements_slide.StartTween(m_v2_onscreen_position, m_v2_left_of_screen_position, (0.5f) * 1f, Hide);
				m_animator_elements_slide.CustomFixedUpdate();
            }
            else
            {
				m_animator_page_slide.StartTween(m_v2_onscreen_position, m_v2_right_of_screen_position, (0.15f) * 1f, Hide);
				m_animator_page_slide.CustomFixedUpdate();
            }
		}

		/// <summary>
		/// Only resumes the sign-up duration timer; it makes no visual change.
		/// </summary>
		public override void Resume ()
		{
            VsAnalyticsManager.Singleton.ResumeSDKEventTimer(VsAnalyticsEvent.DURATION_SIGNUP_POPUP);
        }

		/// <summary>
		/// The owner must call this each fixed step; each animator advances only while it is
		/// running.
		/// </summary>
		public override void CustomFixedUpdate()
		{
            if (m_animator_page_slide.IsAnimating)
			{
				m_animator_page_slide.CustomFixedUpdate();
			}
            if (m_animator_page_fade.IsAnimating)
			{
				m_animator_page_fade.CustomFixedUpdate();
			}
			if (m_animator_elements_slide.IsAnimating)
			{
				m_animator_elements_slide.CustomFixedUpdate();
			}
		}
        
		public void SetPasswordVisibility(bool _b_is_visible)
		{
			SetInputfieldVisibility(m_inputField_Password, _b_is_visible);
		}


        /// <summary>
        /// Reads the text fields directly; Button_SignUp calls it only after validation has passed.
        /// </summary>
        void CreateAccount()
        {
			// Disabled so a second tap cannot send a second request; the callback turns it back
			// on, whether or not the request succeeded.
			m_button_Signup.interactable = false;
			JSONParamsAccounts jsonData = new JSONParamsAccounts
			{
				email = m_inputField_EmailAddress.text,
				password = m_inputField_Password.text,
				deviceIdentifier = VersusManager.Singleton.DeviceId,
				birthdate = ParseBirthdayInput(),
				locationEnabled = false,
				name = "Test",
				countryCode = "1"
			};
            VersusManager.Singleton.SetEmail(m_inputField_EmailAddress.text);
            VsLoadingSpinner.Singleton.Show();
            // The spinner shown just before is hidden first thing in the callback, on both success
            // and error.
            VersusManager.Singleton.SignUp(jsonData, ( NetRequestStatus netStatus) => 
            {
                VsLoadingSpinner.Singleton.Hide();
                m_button_Signup.interactable = true;

                if (!netStatus.HasError)
                {
                    VsUI.Singleton.QueuePage(VsUIPage.AlmostThere, false);
                    return;
                }

                VsLogger.Log(netStatus.ToString());

                // The error code is mapped to VsServerErrorCode. The "already in use", "already
                // taken" and "already tied" codes go on to AlmostThere like a success, an invalid
                // field becomes an email message, and the age code becomes a birthday message. Any
                // other code is only logged, and the form stays as it is.
                VsServerErrorCode e_netStatusError =  VsLogger.GetServerErrorCodeEnum(netStatus.error.code);
                                
                if( e_netStatusError == VsServerErrorCode.ACCOUNT_EMAIL_ALREADY_IN_USE_ON_ANOTHER_ACCOUNT || e_netStatusError == VsServerErrorCode.GENERAL_VALIDATION_FIELD_IS_ALREADY_TAKEN )
                {
                    VsUI.Singleton.QueuePage(VsUIPage.AlmostThere, false); 
                }

                if ( e_netStatusError == VsServerErrorCode.GENERAL_VALIDATION_FIELD_IS_INVALID )
                {
                    m_text_EmailAddressError.text = "Please enter a valid email address";
                }
                
                if ( e_netStatusError == VsServerErrorCode.PLAYER_EXTERNALPLAYERID_ALREADY_TIED_TO_ANOTHER_ACCOUNT)
                {
                    VsUI.Singleton.QueuePage(VsUIPage.AlmostThere, false); 
                }

                if (e_netStatusError == VsServerErrorCode.ACCOUNT_MUST_BE_13_OR_OLDER) {
                    m_text_BirthdayError.text = "Users must be 13 years old or older";
                }
            
            });
        }

        /// <summary>
        /// Pads month and day to two digits but leaves the year as is; for example, month 3 and day
        /// 7 give "-03-07" after the year.
        /// </summary>
        string ParseBirthdayInput()
        {
            string s_year = m_inputField_Birthday.SelectedDate.Year.ToString();
            string s_month = m_inputField_Birthday.SelectedDate.Month > 9 ? m_inputField_Birthday.SelectedDate.Month.ToString() : "0" + m_inputField_Birthday.SelectedDate.Month;
            string s_day = m_inputField_Birthday.SelectedDate.Day > 9 ? m_inputField_Birthday.SelectedDate.Day.ToString() : "0" + m_inputField_Birthday.SelectedDate.Day;

            return s_year + "-" + s_month + "-" + s_day;
        }

        /// <summary>
        /// True only when the selected year equals the current year of the local clock.
        /// Button_SignUp treats that as an invalid birthday.
        /// </summary>
        bool IsBirthdayCurrentYear()
        {
            string str = m_inputField_Birthday.SelectedDate.Year.ToString();
            
            int birthdayYear = 0;
            bool success = Int32.TryParse(str, out birthdayYear);

            // If the parse fails, the year is not rejected.
            if (!success)
            {
                return false;
            }
            int year = DateTime.Now.Year;

            return year == birthdayYear;
        }
    }
}
