/*
 * Runs the account settings page, a panel that slides in from the right and offers password
 * change, help links and logout. InitCustom finds the controls, wires their handlers and builds a
 * slide animator on the page's RectTransform. It also records the on-screen and off-screen
 * positions that the animator tweens between. EnterFrom and ExitTo start those tweens, and
 * CustomFixedUpdate keeps advancing them while an animation runs. Each handler tracks an analytics
 * tap, then queues another page, opens a web page, or logs out and closes the flow.
 */
using UnityEngine;
 using UnityEngine.UI;
 using TMPro;
 
 namespace Weltafen {
     public class VsUIPage_AccountSettings : VsUIPage_Base, iVsUIPage {
 
         private Image m_image_dimmedBackground;
         private TextMeshProUGUI m_text_emailAddress;
         private Button m_button_retract;
 
         /// <summary>
         /// Shared by EnterFrom, ExitTo and CustomFixedUpdate; the two positions are fixed once, in
         /// InitCustom.
         /// </summary>
         private VsUI_Animator_Slide m_animator_slide;
         private Vector2 m_v2_onscreen_position;
         private Vector2 m_v2_right_of_screen_position;
 
         public void InitCustom() {
             Transform tr_image_dimmedBackground = m_tr_canvas.Find("Image_DimmedBackground");
             m_image_dimmedBackground = tr_image_dimmedBackground.GetComponent<Image>();
             // The backdrop starts fully transparent.
             m_image_dimmedBackground.color = Color.clear;
 
             Transform tr_top_bar = m_tr_panel.Find("Top_Bar");
             m_text_emailAddress = GetText(tr_top_bar, "Text_EmailAddress");
 
             // The retract button is found under the canvas rather than under the panel, and is
             // wired directly.
             Transform tr_button_retract = m_tr_canvas.Find("Button_Retract");
             m_button_retract = tr_button_retract.GetComponent<Button>();
             m_button_retract.onClick.AddListener(Button_Retract);
 
             GetButtonAndAddListener(m_tr_panel, "Button_ChangePassword", Button_ChangePassword);
             GetButtonAndAddListener(m_tr_panel, "Button_FAQ", Button_FAQ);
             GetButtonAndAddListener(m_tr_panel, "Button_ContactUs", Button_ContactUs);
             GetButtonAndAddListener(m_tr_panel, "Button_Logout", Button_Logout);
 
             m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);
 
             // Both positions are read once here, so later changes to Screen.width do not move the
             // off-screen point. With anchoredPosition (0,0) and a 1080-pixel-wide screen, the
             // off-screen point is (1080,0).
             m_v2_onscreen_position = m_rectTransform.anchoredPosition;
             m_v2_right_of_screen_position = m_v2_onscreen_position + new Vector2(Screen.width, 0);
         }
 
         
         /// <summary>
         /// Needs InitCustom to have run first, since it writes the cached label.
         /// </summary>
         public void SetEmailAddress( string str_emailAddress ) {
             m_text_emailAddress.text = str_emailAddress;
         }
 
         #region button handlers
 
         /// <summary>
         /// Just return to the challenges and prizes page
         /// </summary>
         public void Button_Retract() {
             // Passes true as the second argument, unlike Button_ChangePassword.
             VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
         }
 
         /// <summary>
         /// Show the change password page
         /// </summary>
         public void Button_ChangePassword() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_MY_ACCOUNT_CHANGE_PASSWORD );
             bool b_keep_underneath = false;
             VsUI.Singleton.QueuePage( VsUIPage.ChangePassword, b_keep_underneath );
         }

         /// <summary>
         /// Opens the help page through Application.OpenURL and leaves this page as it is.
         /// </summary>
         public void Button_FAQ() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_MY_ACCOUNT_FAQ );
             Application.OpenURL( "https://www.support.example/faqs");
         }

         public void Button_ContactUs() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_MY_ACCOUNT_CONTACT_US );
             Application.OpenURL( "https://www.support.example/contact-us");
         }
 
         public void Button_Logout() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_MY_ACCOUNT_LOGOUT );
             // Logout is requested before the flow is closed.
             VersusManager.Singleton.Logout();
             VsUI.Singleton.CloseWeltafen();
         }
 
         #endregion
             
 
 
         #region iVsUIPage
         /// <param name="from">what was the previous page</param>
         public void EnterFrom( VsUIPage from ) {
             // Slides in from the right over 0.15 seconds. The immediate update applies the first
             // tween step in this same call, rather than waiting for the next fixed update.
             m_animator_slide.StartTween(m_v2_right_of_screen_position, m_v2_onscreen_position, 0.15f);
             m_animator_slide.CustomFixedUpdate();
 
             Show();
         }
 
         public void ExitTo( VsUIPage to ) {
             // Hide is handed to the tween instead of being called here, so the page stays active
             // at least while it slides out.
             m_animator_slide.StartTween(m_v2_onscreen_position, m_v2_right_of_screen_position, 0.15f, Hide);
             m_animator_slide.CustomFixedUpdate();
         }
 
         #endregion

        public override void CustomFixedUpdate() {
            // Advances the slide only while it is running.
            if (m_animator_slide.IsAnimating) m_animator_slide.CustomFixedUpdate();
        }

        #region Page Elements
        #region Texts
        /// <summary>
        /// Each getter searches active children by name on every read.
        /// </summary>
        public TextMeshProUGUI EmailAddressText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_EmailAddress"); } }
         public TextMeshProUGUI ChangePasswordText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_ChangePassword"); } }
         public TextMeshProUGUI FAQText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_FAQ"); } }
         public TextMeshProUGUI ContactText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Contact"); } }
         public TextMeshProUGUI LogoutText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Logout"); } }
         public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }
         #endregion
 
         #region Images
         public Image TopBar { get { return this.GetChildComponent<Image>("Image_TopBar"); } }
         public Image TopBarShadow { get { return this.GetChildComponent<Image>("Image_TopBar_Shadow"); } }
        #endregion

        #region Menu Background
        public Image MenuBackground {
            get { return this.GetChildComponent<Image>("Image_BG"); }
        }
        #endregion


        #region Buttons
        /// <summary>
        /// These return the Image on the same button objects that the Button getters below search
        /// for.
        /// </summary>
        public Image ChangePasswordButtonImage { get { return this.GetChildComponent<Image>("Button_ChangePassword"); } }
         public Image FAQButtonImage { get { return this.GetChildComponent<Image>("Button_FAQ"); } }
         public Image ContactButtonImage { get { return this.GetChildComponent<Image>("Button_ContactUs"); } }
         public Image LogoutButtonImage { get { return this.GetChildComponent<Image>("Button_Logout"); } }
         public Image ChangePasswordBorder { get { return this.GetChildComponent<Image>("Image_ChangePasswordBorder"); } }
         public Image FAQBorder { get { return this.GetChildComponent<Image>("Image_FAQBorder"); } }
         public Image ContactBorder { get { return this.GetChildComponent<Image>("Image_ContactBorder"); } }
         public Image LogoutBorder { get { return this.GetChildComponent<Image>("Image_LogoutBorder"); } }
         public Image WeltafenLogo { get { return this.GetChildComponent<Image>("Image_WeltafenLogo"); } }

 
         public Button ChangePasswordButton { get { return this.GetChildComponent<Button>("Button_ChangePassword"); } }
         public Button FAQButton { get { return this.GetChildComponent<Button>("Button_FAQ"); } }
         public Button ContactButton { get { return this.GetChildComponent<Button>("Button_ContactUs"); } }
         public Button LogoutButton { get { return this.GetChildComponent<Button>("Button_Logout"); } }
        #endregion
        #endregion
    }
 }
