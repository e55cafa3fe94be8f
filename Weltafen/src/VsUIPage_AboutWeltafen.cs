/*
 * Shows the entry screen of the Weltafen flow, where the user can sign up, sign in or skip without
 * an account. InitCustom wires the three buttons to their handlers and caches the splash image and
 * text labels. Set then fills those from the game name and the first challenge's prize. Each
 * handler records an analytics tap, then queues another page through VsUI or closes the flow.
 * EnterFrom records page entry and shows the page, and the public properties find child elements
 * by object name.
 */
using UnityEngine;
 using UnityEngine.UI;
 using TMPro;
 
 namespace Weltafen {
     public class VsUIPage_AboutWeltafen : VsUIPage_Base, iVsUIPage {
 
         /// <summary>
         /// Cached by InitCustom; the button properties below fall back to their own lookup while
         /// these are still null.
         /// </summary>
         private Button m_SignUpButton;
         private Button m_LoginButton;
         private Button m_SkipButton;
         private RawImage m_rawImage_splash;
         private TextMeshProUGUI m_text_title;
         private TextMeshProUGUI m_text_explanation;
 
         public void InitCustom() {
             m_LoginButton = GetButtonAndAddListener(m_tr_panel, "Button_SignIn", Button_Login);
             m_SignUpButton = GetButtonAndAddListener(m_tr_panel, "Button_SignUp", Button_SignUp);
             m_SkipButton = GetButtonAndAddListener(m_tr_panel, "Button_Skip", Button_Skip);
 
             // The true argument includes inactive children, so the splash image is found even if
             // its object starts disabled.
             m_rawImage_splash = this.GetChildComponent<RawImage>("Image_Splash", true);
 
             m_text_title = this.GetChildComponent<TextMeshProUGUI>("Text_Title");
             m_text_explanation = this.GetChildComponent<TextMeshProUGUI>("Text_Explanation");
         }
 
         /// <summary>
         /// The title swap works on the label's current text, so only the first call finds
         /// GAME_TITLE. For example, "Play GAME_TITLE" with "Racer" becomes "Play Racer", and later
         /// calls leave the title unchanged. The title is updated even when there are no
         /// challenges.
         /// </summary>
         public void Set( string _str_gameName, VsChallenge[] _a_challenges ) {
             m_text_title.text = m_text_title.text.Replace("GAME_TITLE", _str_gameName);
 
             bool b_challenges = _a_challenges != null && _a_challenges.Length > 0;
             // With a null or empty array, the explanation and splash keep whatever they already
             // show.
             if( !b_challenges) return;
 
             // Only the first challenge's prize is used, even when more challenges are passed.
             m_text_explanation.text = "Complete a challenge to win " + _a_challenges[0].prize.displayName + ".";
             // The rect (0,0,1,1) covers the whole texture, and the empty delegate means nothing
             // extra happens when the cache calls back.
             m_rawImage_splash.texture = VsTextureCache.Singleton.GetWebTexture(_a_challenges[0].prize.imageUrl, new Rect(0, 0, 1, 1), delegate { } );
         }
 
 
 
         #region button handlers
 
         public void Button_SignUp() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_ABOUT_WELTAFEN_SIGN_UP );
 
             // On Android the sign-up form opens directly if location is already allowed, or if
             // the fine-location permission reads as Denied. Otherwise the location explanation
             // page is queued first.
             if (Application.platform == RuntimePlatform.Android) {
                 if (VersusManager.Singleton.HasAllowedLocationPermission) {
                     VsUI.Singleton.QueuePage(VsUIPage.SignUpForm, true);
                 } else if (AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.CheckPermission("android.permission.ACCESS_FINE_LOCATION") == AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.Denied) {
                     VsUI.Singleton.QueuePage(VsUIPage.SignUpForm, true);
                 } else {
                     VsUI.Singleton.QueuePage(VsUIPage.ExplanationOfLocationPermission, true);
                 }
             } else if (Application.platform != RuntimePlatform.IPhonePlayer) {
                 if (VersusManager.Singleton.HasAllowedLocationPermission) {
                     VsUI.Singleton.QueuePage(VsUIPage.SignUpForm, true);
                 } else {
                     VsUI.Singleton.QueuePage(VsUIPage.ExplanationOfLocationPermission, true);
                 }
             }
 
         }
 
         /// <summary>
         /// Slide up the sign-in form
         /// </summary>
         public void Button_Login() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_ABOUT_WELTAFEN_LOGIN);
             VsUI.Singleton.QueuePage(VsUIPage.Login, true);
         }
 
         /// <summary>
         /// Close the pages without an account
         /// </summary>
         public void Button_Skip() {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.TAP_ABOUT_WELTAFEN_SKIP);
             VsUI.Singleton.CloseWeltafen();
         }
 
         #endregion
 
 
         #region iPage
 
         public void EnterFrom(VsUIPage from) {
             VsAnalyticsManager.Singleton.TrackSDKEventAndFlush( VsAnalyticsEvent.ENTERPAGE_ABOUT_WELTAFEN );
             Show();
         }
 
         /// <summary>
         /// Nothing happens on exit; the page is not hidden here.
         /// </summary>
         public void ExitTo(VsUIPage to) {
         }
 
         #endregion
 
         
 
 
         #region Page Elements
         #region Texts
         /// <summary>
         /// These getters search the hierarchy on every read and skip inactive objects, returning
         /// null when no active child has the name.
         /// </summary>
         public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
         public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
         public TextMeshProUGUI PoweredByText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_PoweredBy"); } }
         /// <summary>
         /// Returns the field set by InitCustom, or finds and caches the button if the field is
         /// still null.
         /// </summary>
         public Button SignUpButton { 
             get {
                 if (m_SignUpButton == null) m_SignUpButton = this.GetChildComponent<Button>("Button_SignUp");
                 return m_SignUpButton;
             } 
         }
 
         public Button LoginButton {
             get {
                 if (m_LoginButton == null) m_LoginButton = this.GetChildComponent<Button>("Button_SignIn");
                 return m_LoginButton;
             }
         }
         public Button SkipButton {
             get {
                 if (m_SkipButton == null) m_SkipButton = this.GetChildComponent<Button>("Button_Skip");
                 return m_SkipButton;
             }
         }
 

        #endregion
 
         #region Images
         /// <summary>
         /// Unlike the lookup in InitCustom, this skips inactive children, so it yields null while
         /// the image's object is inactive.
         /// </summary>
         public RawImage SplashImage {
             get { return this.GetChildComponent<RawImage>("Image_Splash"); }
         }
         public Image WeltafenLogo { get { return this.GetChildComponent<Image>("Image_WeltafenLogo"); } }
         #endregion
 
         #region Menu Background
         /// <summary>
         /// Returns the Image on the child named Panel, not a differently named background object.
         /// </summary>
         public Image MenuBackground {
             get { return this.GetChildComponent<Image>("Panel"); }
         }
         #endregion

        #endregion
     }
 }
