/*
 * Shows a challenge's prize image and logo and, when Continue is pressed, fires the StartChallenge
 * callback for that challenge and closes the Weltafen UI. InitCustom caches the two images and
 * wires the button. Set stores the challenge and asks the texture cache for both images. EnterFrom
 * and ExitTo report the stored challenge to VsCallbackManager around Show and Hide. Set must
 * follow InitCustom, because it writes to the cached images, and should come before EnterFrom so
 * the enter callback receives the challenge rather than null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_ChallengeStarted : VsUIPage_Base, iVsUIPage
    {
        RawImage m_rawImage_Challenge;
        RawImage m_rawImage_Logo;
        Button m_button_continue;

        /// <summary>
        /// Challenge given to Set; it is passed to every enter, exit and start callback from this
        /// page.
        /// </summary>
        VsChallenge m_vsChallenge;

        public VsUIPage_ChallengeStarted() { }

        #region iVsUIPage interface
        public void InitCustom()
        {
            m_rawImage_Challenge = GetChildComponent<RawImage>("RawImage_Prize");

            m_rawImage_Logo = GetChildComponent<RawImage>("RawImage_Logo");

            m_button_continue = GetChildComponent<Button>("Button_Continue");
            m_button_continue.onClick.AddListener(Button_Continue);
        }


        public void EnterFrom(VsUIPage from)
        {
            VsCallbackManager.Singleton.Call(VsUIPage.ChallengeStarted, EnterOrExit.Enter, m_vsChallenge);
            Show();
        }


        public void ExitTo(VsUIPage to)
        {
            VsCallbackManager.Singleton.Call(VsUIPage.ChallengeStarted, EnterOrExit.Exit, m_vsChallenge);
            Hide();
        }


        void Button_Continue()
        {
            VsCallbackManager.Singleton.Call(VsChallengeCallbacks.StartChallenge, m_vsChallenge);
            VsUI.Singleton.CloseWeltafen();
        }
        #endregion iVsUIPage interface


        // Specific to this class

        public void Set(VsChallenge challenge)
        {
            m_vsChallenge = challenge;
            // GetWebTexture returns a texture at once and names a method to call when the download
            // ends; both requests use the full 0-to-1 rect.
            m_rawImage_Challenge.texture = VsTextureCache.Singleton.GetWebTexture(m_vsChallenge.prize.imageUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);
            m_rawImage_Logo.texture = VsTextureCache.Singleton.GetWebTexture(m_vsChallenge.prize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);
        }


        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
        {
        }


        public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb)
        {
        }


        /// <summary>
        /// These accessors look the child up by name on every read rather than using the cached
        /// fields.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Instructions"); } }
        public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_BorderPopup"); } }
        public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_BackgroundOverlay"); } }
        public Image ChallengeBackground { get { return this.GetChildComponent<Image>("Image_ChallengeBG"); } }
        public Image ChallengeBorder { get { return this.GetChildComponent<Image>("Image_ChallengeBorder"); } }
        public Button ContinueButton { get { return this.GetChildComponent<Button>("Button_Continue"); } }
    }
}
