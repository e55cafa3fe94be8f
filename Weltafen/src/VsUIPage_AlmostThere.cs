/*
 * Runs the popup shown after sign-up, which asks the user to verify their email and lets them
 * resend it or go on to login. InitCustom caches the controls and keeps the explanation's original
 * text as a template. It also builds a fade animator on the panel's CanvasGroup and a slide
 * animator on the masked sliding root. EnterFrom fills the sign-up address into the template, and
 * when arriving from the sign-up form it fades the panel in while sliding the content in from the
 * right. An analytics duration timer is started on entry, resumed in Resume and ended on exit.
 */
using UnityEngine;
 using UnityEngine.UI;
 using TMPro;
 
 namespace Weltafen {
     public class VsUIPage_AlmostThere : VsUIPage_Base, iVsUIPage {
 
         private CanvasGroup m_canvas_group;
         private RectTransform m_rectTr_slidingRoot;
         private Button m_button_Done;
         private TextMeshProUGUI m_text_Explanation;
         /// <summary>
         /// Holds the label text read once at init, before any address was filled in.
         /// </summary>
         private string m_explanationTemplate;
         private TextMeshProUGUI m_text_Title;
         
         private VsUI_Animator_Fade m_animator_page_fade;
         private VsUI_Animator_Slide m_animator_elements_slide;
         private Vector2 m_v2_onscreen_position;
         private Vector2 m_v2_right_of_screen_position;
 
         public void InitCustom() {
             m_canvas_group = m_tr_panel.GetComponent<CanvasGroup>();
 
             Transform tr_mask = m_tr_panel.Find("Mask");
             Transform tr_slidingRoot = tr_mask.Find("SlidingRoot");
             m_rectTr_slidingRoot = tr_slidingRoot.GetComponent<RectTransform>();
 
             GetButtonAndAddListener(tr_slidingRoot, "Button_ResendEmail", Button_ResendEmail);
             m_button_Done = this.GetChildComponent<Button>("Button_Done");
             m_text_Explanation = this.GetChildComponent<TextMeshProUGUI>("Text_Explanation");
             m_explanationTemplate = m_text_Explanation.text;
             m_button_Done.onClick.AddListener( Button_Done );

             m_text_Title = this.GetChildComponent<TextMeshProUGUI>("Text_Title");

             m_animator_page_fade = new VsUI_Animator_Fade(m_canvas_group);
             m_animator_elements_slide = new VsUI_Animator_Slide(m_rectTr_slidingRoot);

             // Both positions come from the page's RectTransform but are applied to the sliding
             // root, for example (0,0) and (Screen.width,0).
             m_v2_onscreen_position = m_rectTransform.anchoredPosition;
             m_v2_right_of_screen_position = m_v2_onscreen_position + new Vector2(Screen.width, 0);
         }

         #region button handlers
         public void Button_Done() {
             // Passes false as the second argument to QueuePage.
             VsUI.Singleton.QueuePage(VsUIPage.Login, false);
         }
         public void Button_ResendEmail() {
             // The spinner stays up until the request's callback hides it, whether the request
             // failed or not. Errors are only logged.
             VsLoadingSpinner.Singleton.Show();
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_EMAIL_RESENT );

             VersusManager.Singleton.ResendVerificationEmail(VersusManager.Singleton.SignUpAccount.Email, (NetRequestStatus netstatus) => {
                 if (netstatus.HasError) {
                     VsLogger.Error(netstatus.ToString());
                 }
                 VsLoadingSpinner.Singleton.Hide();
             });
 
             // The title changes as soon as the request is issued, without waiting for its status.
             m_text_Title.text = "Email Sent!";
         }
#endregion

         #region iPage
         public void EnterFrom( VsUIPage from ) {
             VsAnalyticsManager.Singleton.StartSDKEventTimer(VsAnalyticsEvent.DURATION_ALMOST_THERE_POPUP);
 
             // $EMAIL in the label's original text is replaced, so each entry shows the current
             // sign-up address.
             m_text_Explanation.text = m_explanationTemplate.Replace("$EMAIL", VersusManager.Singleton.SignUpAccount.Email);
             
             if (from == VsUIPage.SignUpForm) {
                 // The fade from alpha 0 to 1 and the slide-in both take 0.5 seconds, and each
                 // gets one immediate update.
                 m_animator_page_fade.StartTween(0, 1, 0.5f);
                 m_animator_page_fade.CustomFixedUpdate();
                 m_animator_elements_slide.StartTween(m_v2_right_of_screen_position, m_v2_onscreen_position, 0.5f);
                 m_animator_elements_slide.CustomFixedUpdate();
             } else {
                 // no effects needed
                 m_rectTr_slidingRoot.anchoredPosition = m_v2_onscreen_position;
             }
 
             // does nothing if its the same page
             Show();
         }
 
         public void ExitTo( VsUIPage to ) {
             // Ends the timer started in EnterFrom.
             VsAnalyticsManager.Singleton.EndSDKEventTimer(VsAnalyticsEvent.DURATION_ALMOST_THERE_POPUP);
 
             Hide();
         }
         /// <summary>
         /// Only resumes the timer and leaves the page's visibility as it is.
         /// </summary>
         public override void Resume() {
             VsAnalyticsManager.Singleton.ResumeSDKEventTimer(VsAnalyticsEvent.DURATION_ALMOST_THERE_POPUP);
         }
         #endregion

        public override void CustomFixedUpdate() {
            // Each animator advances on its own, and only while it is running.
            if (m_animator_page_fade.IsAnimating) m_animator_page_fade.CustomFixedUpdate();
            if (m_animator_elements_slide.IsAnimating) m_animator_elements_slide.CustomFixedUpdate();
        }

        #region Page Elements
        #region Texts
        /// <summary>
        /// These getters search active children by name on every read.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
         public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
         #endregion
 
         #region Buttons
         public Button ResendEmailButton { get { return this.GetChildComponent<Button>("Button_ResendEmail"); } }
         public Button DoneButton { get { return this.GetChildComponent<Button>("Button_Done"); } }
         #endregion
 
         #region Backgrounds
         public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_OverlayBackground"); } }
         public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
         public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_PopupBorder"); } }
        #endregion
        #endregion

    }
 }
