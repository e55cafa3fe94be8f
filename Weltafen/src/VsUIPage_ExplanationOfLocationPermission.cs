/*
 * Explains why location access is needed and, on Allow, requests it and routes onward depending on
 * the answer. EnterFrom picks the onward page: SignUpForm when arriving from AboutWeltafen and
 * Login otherwise. It slides the page in from the right only in the first case. Button_Allow
 * handles the Android permission result, asks again through this same page or through a
 * TurnOnLocationPopUp, and in the editor skips straight to SignUpForm. Resume reports to analytics
 * whether permission is now held, and the slide animator advances only through CustomFixedUpdate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_ExplanationOfLocationPermission : VsUIPage_Base, iVsUIPage
    {       
        VsUI_Animator_Slide m_animator_slide;

        Vector2 m_v2_onscreen_position;
        Vector2 m_v2_right_of_screen_position;

        /// <summary>
        /// Page to go to once the permission step is over; set on every EnterFrom.
        /// </summary>
        VsUIPage m_ToPage;
        public VsUIPage_ExplanationOfLocationPermission() { }


        #region iVsUIPage interface
        public void InitCustom()
        {
            GetButtonAndAddListener(m_tr_panel, "Button_Allow", Button_Allow);

            m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);

            // The position at init time is taken as the on-screen spot; the off-screen spot is one
            // screen width further right, e.g. x + 1080 on a 1080-pixel-wide screen.
            m_v2_onscreen_position = m_rectTransform.anchoredPosition;
            m_v2_right_of_screen_position = m_v2_onscreen_position + new Vector2(Screen.width, 0);
        }


        void Button_Allow()
        {          
            if (VersusManager.Singleton.HasAllowedLocationPermission)
            { 
                VsUI.Singleton.QueuePage(m_ToPage, true);
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission result = AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.RequestPermission("android.permission.ACCESS_FINE_LOCATION");
                if (result == AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.Granted)
                {
                    VersusManager.Singleton.SetAllowedLocationPermission();
                    VersusManager.Singleton.RestartGPS();
                    VsUI.Singleton.QueuePage(m_ToPage, true);
                }
                else if(result == AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.Denied)
                {
                    // Below API level 23 Android grants permissions at install time, so a denial
                    // there does not block moving on.
                    if(VersusManager.Singleton.GetAndroidSDKVersion() < 23){
                        VsUI.Singleton.QueuePage(m_ToPage, true);
                    }else { 
                        // The popup is told where to go afterwards before it is queued.
                        VsUI.Singleton.TurnOnLocationPopUp.SetGoToPage(m_ToPage);
                         VsUI.Singleton.QueuePage(VsUIPage.TurnOnLocationPopUp, true);
                    }
                }
                else if (result == AndroidRuntimePermissionsNamespace.AndroidRuntimePermissions.Permission.ShouldAsk)
                {
                    // Moves on when runtime permissions don't apply or the user has already seen
                    // the second explanation; otherwise this page is shown once more with a
                    // sterner message.
                    if (VersusManager.Singleton.GetAndroidSDKVersion() < 23)
                    {
                        VsUI.Singleton.QueuePage(m_ToPage, true);
                    }else if (VersusManager.Singleton.HasDeniedLocationPermission)
                    {
                        VsUI.Singleton.QueuePage(m_ToPage, true);
                    }
                    else { 
                        // Recording the denial first means the next ShouldAsk result after this
                        // re-show takes the branch above and moves on.
                        VersusManager.Singleton.SetDeniedLocationPermission();
                        VsUI.Singleton.ExplanationOfLocationPermission.ExplanationText.text = "Challenges and prizes will be limited without location permissions.";
                        VsUI.Singleton.QueuePage(VsUIPage.ExplanationOfLocationPermission, true);
                    }
                }                
            }else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                
            }else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                // In the editor no permission is requested, and the page goes to SignUpForm
                // whatever m_ToPage holds.
                VsUI.Singleton.QueuePage(VsUIPage.SignUpForm, true);
            }           
        }

        public void EnterFrom(VsUIPage from)
        {
           
           VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ENTERPAGE_EXPLANATION_OF_LOCATION_PERMISSION);

            if (from == VsUIPage.AboutWeltafen)
            {
                // The slide-in is used only when coming from AboutWeltafen. Other entries appear
                // in place.
                m_animator_slide.StartTween(m_v2_right_of_screen_position, m_v2_onscreen_position, 0.15f);
                m_animator_slide.CustomFixedUpdate();
            }
           
            Show();


            // Any source other than AboutWeltafen leads on to Login.
            if (from == VsUIPage.AboutWeltafen)
            {
                m_ToPage = VsUIPage.SignUpForm;
            }
            else
            {
                m_ToPage = VsUIPage.Login;
            }
        }


        public void ExitTo(VsUIPage to)
        {

            // Only these two destinations hide the page: AboutWeltafen slides it back out to the
            // right and hides it when the tween ends, while ChallengesAndPrizes hides it at once.
            if (to == VsUIPage.AboutWeltafen)
            {
                m_animator_slide.StartTween(m_v2_onscreen_position, m_v2_right_of_screen_position, 0.15f, Hide);
                m_animator_slide.CustomFixedUpdate();
            }

            if (to == VsUIPage.ChallengesAndPrizes)
            {
                Hide();
            }

         }

        
         /// <summary>
         /// Reads the stored permission flag when the app resumes and sends the allowed or denied
         /// analytics event.
         /// </summary>
         public override void Resume()
        {
            bool hasAllowedLocation = false;
         
            hasAllowedLocation = VersusManager.Singleton.HasAllowedLocationPermission;

            if (hasAllowedLocation)
            {  
                VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_LOCATION_PROMPT_ALLOWED);
            }else
            {
                VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_LOCATION_PROMPT_DENIED);
            }           
        }


        public override void CustomFixedUpdate()
        {
            if (m_animator_slide.IsAnimating) m_animator_slide.CustomFixedUpdate();
        }
        #endregion iVsUIPage interface

        /// <summary>
        /// Looked up by name on each read; Button_Allow writes to it through VsUI's reference to
        /// this page.
        /// </summary>
        public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public Button AllowButton { get { return this.GetChildComponent<Button>("Button_Allow"); } }
        public Image PermissionImage { get { return this.GetChildComponent<Image>("Image_LocationPermission"); } }
        public Image MenuBackground { get { return this.GetChildComponent<Image>("Panel"); } }
    }

}
