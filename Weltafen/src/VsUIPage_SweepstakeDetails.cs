/*
 * Shows the details of one prize. Set stores the VsPrize and fills the title, description, status
 * texts and two web images. EnterFrom marks that prize as viewed and saves, so Set must run before
 * EnterFrom. The buttons go back to the prize list on its Sweepstakes tab or open the details
 * popup for the same prize. The single slide animator moves the page only when entering from or
 * leaving to ChallengesAndPrizes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_SweepstakeDetails : VsUIPage_Base, iVsUIPage
    {
        
        Button m_button_prizes;
        Button m_button_learnMore;
        TextMeshProUGUI m_text_prizeStatus;
        TextMeshProUGUI m_text_title;
        TextMeshProUGUI m_text_prizeDetails;
        TextMeshProUGUI m_text_redemptionStatus;


        RawImage m_rawImage_prize;
        RawImage m_rawImage_logo;

        /// <summary>
        /// Set assigns it, and EnterFrom and Button_LearnMore read it.
        /// </summary>
        VsPrize m_prize;

		VsUI_Animator_Slide m_animator_slide;
        

        public TextMeshProUGUI SweepstakeDetailsText
        {
            // Like the other properties here, this looks the child up on every access; InitCustom
            // caches the references the page itself uses.
            get { return GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails");  }
        }

        public TextMeshProUGUI SweepstakeTitleText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_Title"); }
        }

        public TextMeshProUGUI SweepstakeStatusText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_PrizeStatus"); }
        }

        public Image NavigationFill
        {
            get { return GetChildComponent<Image>("Image_NavigationFill"); }
        }

        public TextMeshProUGUI RedemptionStatusText
        {
            get { return GetChildComponent<TextMeshProUGUI>("Text_RedemptionStatus"); }
        }

        public Image NavigationPanel
        {
            get { return GetChildComponent<Image>("Image_Top_Bar"); }
        }

        public Image ArrowImage
        {
            get { return GetChildComponent<Image>("Image_Arrow"); }
        }

        public Image MenuBackground
        {
            get { return GetChildComponent<Image>("Image_Background"); }
        }

        public Image SweepstakeRulesBackground
        {
            get { return GetChildComponent<Image>("Panel"); }
        }

        public Image MenuShadow
        {
            get { return GetChildComponent<Image>("Image_Background_Shadow"); }
        }

        public Image ChallengeShadow
        {
            get { return GetChildComponent<Image>("Image_ChallengeShadow"); }
        }

        public Image PrizeBackground
        {
            get { return GetChildComponent<Image>("Image_PrizeBG"); }
        }

        public Image PrizeBorder
        {
            get { return GetChildComponent<Image>("Image_PrizeBorder"); }
        }

        public Image StatusPanelBackground
        {
            get { return GetChildComponent<Image>("Image_PrizeStatus_Bar"); }
        }

        public Button NavigationBackButton
        {
            get { return GetChildComponent<Button>("Button_Prizes"); }
        }

        public Button ContinueChallengeButton
        {
            get { return GetChildComponent<Button>("Button_ContinueChallenge"); }
        }

        public Button LearnMoreButton
        {
            get { return GetChildComponent<Button>("Button_LearnMore"); }
        }


        /// <summary>
        /// Must run before Set, because Set writes into the images and texts cached here.
        /// </summary>
        public void InitCustom()
        {
            m_button_prizes       = GetChildComponent<Button>("Button_Prizes");
            m_button_prizes.onClick.AddListener(Button_Prizes);

            m_rawImage_prize      = GetChildComponent<RawImage>("RawImage_Prize");
            m_rawImage_logo       = GetChildComponent<RawImage>("RawImage_Logo");

            m_text_prizeStatus = GetChildComponent<TextMeshProUGUI>("Text_PrizeStatus");
            m_text_redemptionStatus = GetChildComponent<TextMeshProUGUI>("Text_RedemptionStatus");
            m_text_title = GetChildComponent<TextMeshProUGUI>("Text_Title");
            m_text_prizeDetails = GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails");

            m_button_learnMore = this.GetChildComponent<Button>("Button_LearnMore");
            m_button_learnMore.onClick.AddListener(Button_LearnMore);

            m_animator_slide      = new VsUI_Animator_Slide (m_rectTransform);
        }

        /// <summary>
        /// Queues the prize list, switches it to the Sweepstakes tab without a transition, and
        /// steps it once so the switch applies at once.
        /// </summary>
        public void Button_Prizes()
        {
            VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes,true);
            VsUI.Singleton.ChallengesAndPrizes.SetContentViewInstant(VsContentPage.Sweepstakes);            
            VsUI.Singleton.ChallengesAndPrizes.CustomFixedUpdate();
        }

        public void Button_LearnMore()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SWEEPSTAKES_DETAIL_LEARN_MORE);

            // The popup receives the current prize before it is queued, so it opens on the same
            // prize.
            VsUI.Singleton.PrizeDetailsPopUp.Set(m_prize);
            VsUI.Singleton.QueuePage(VsUIPage.PrizeDetailsPopUp, true);
        }

        public void Button_Open()
        {
           
        }


        public void Set(VsPrize _prize)
        {
            m_prize = _prize;
            // Both images are requested with the full texture area (0,0,1,1). Whatever
            // GetWebTexture returns is shown now, and the download callbacks are passed along with
            // the request.
            m_rawImage_prize.texture    = VsTextureCache.Singleton.GetWebTexture(m_prize.imageUrl, new Rect(0,0,1,1), OnTextureDownloaded_Challenge);
            m_rawImage_logo.texture     = VsTextureCache.Singleton.GetWebTexture(m_prize.logoUrl,new Rect(0,0,1,1),OnTextureDownloaded_Logo);
            // The status strings come from the prize itself, so calling Set again with another
            // prize replaces all six values.
            m_text_prizeStatus.text = m_prize.GetDateWonAtString();
            m_text_redemptionStatus.text = m_prize.GetSweepstakeStatusString();
            m_text_title.text = m_prize.displayName;
            m_text_prizeDetails.text = m_prize.displayDescription;           
        }

        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
        {
            
        }

        public void OnTextureDownloaded_Logo(bool b_is_successful,Texture2D textureWeb)
        {

        }

        public void EnterFrom(VsUIPage from)
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_SWEEPSTAKES_DETAIL);

            // Only entry from the prize list slides in from the right; from any other page the
            // form appears in place with Show.
            if (from == VsUIPage.ChallengesAndPrizes)
            {
                m_animator_slide.StartTween(
                    VsUI.Singleton.V2_OFFSCREEN_RIGHT,
                    VsUI.Singleton.V2_CENTERED,
                    0.15f
                );
                m_animator_slide.CustomFixedUpdate();
            }

            // Saves right after marking, so the viewed state is written as soon as the page opens.
            VersusManager.Singleton.MarkPrizeAsViewed(m_prize.prizeId, VsMeansOfViewingPrize.DetailsPage);
            VersusManager.Singleton.Save();

            Show();
        }
        public void ExitTo(VsUIPage to)
        {
            if (to == VsUIPage.ChallengesAndPrizes)
            {
                // Hide is passed as the tween's end callback, so the page stays visible while it
                // slides off to the right.
                m_animator_slide.StartTween(
                    VsUI.Singleton.V2_CENTERED,
                    VsUI.Singleton.V2_OFFSCREEN_RIGHT,
                    0.15f,
                    Hide
                );
                m_animator_slide.CustomFixedUpdate();
            }
            else if (to == VsUIPage.PrizeDetailsPopUp)
            {
                // don't hide
            }
            else
            {
                // Any other target hides the page at once, with no animation.
                Hide();
            }
        }

        public override void CustomFixedUpdate()
        {
            // The owner must call this each fixed step, or the slide started in EnterFrom or
            // ExitTo never moves.
            if (m_animator_slide.IsAnimating)
            {
                m_animator_slide.CustomFixedUpdate();
            }
        }

    }
}
