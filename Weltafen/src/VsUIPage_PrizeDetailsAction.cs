/*
 * Shows one won prize in detail and lets the player act on it: redeem a digital good in place, or
 * have the redemption email sent again. InitCustom must run first. It caches the child widgets by
 * name and records the starting title position and scroll-area top offsets, which Set and
 * SetFulfillmentButtonVisibility later restore or shift from. Set must then be given a prize
 * before EnterFrom or the action button is used, since both read m_prize. EnterFrom and ExitTo run
 * a short horizontal slide when coming from or going to the challenges-and-prizes page, and
 * CustomFixedUpdate advances that slide each tick.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

namespace Weltafen
{
    public class VsUIPage_PrizeDetailsAction : VsUIPage_Base , iVsUIPage
    {
        Button m_button_prizes;
        Button m_button_fulfillmentAction;
        RawImage m_rawImage_logo;

        TextMeshProUGUI            m_text_prizeStatus;
        TextMeshProUGUI            m_text_title;
        TextMeshProUGUI            m_text_prizeDetails;
        TextMeshProUGUI m_text_button_fulfillmentAction;

        RectTransform m_rectTr_title;
        RectTransform m_rectTr_ScrollRectPrizeDetails;

        RectTransform m_rectTr_ScrollRectMain;

        Vector2 m_v2_ScrollRectOffsetMain;
        /// <summary>
        /// Top-edge offset of the main scroll area as laid out, captured in InitCustom; Set always
        /// computes from this value, so repeated Set calls don't pile up shifts.
        /// </summary>
        Vector2 m_v2_MainScrollRectOriginalOffset;
        /// <summary>
        /// Title position as laid out in the scene, restored whenever the action button is shown.
        /// </summary>
        Vector2 m_v2_anchoredPos_title;

        /// <summary>
        /// Top-edge offset of the details scroll area as laid out, the baseline that
        /// SetFulfillmentButtonVisibility resets to or adds to.
        /// </summary>
        Vector2 m_v2_PrizeDetailsOriginalOffset;

        /// <summary>
        /// Distance the title moves when the action button is hidden, set in InitCustom from the
        /// height of the Button_Prizes child plus 22, so a 60-high rect gives (0, 82).
        /// </summary>
        Vector2 m_v2_offset_if_fulfillment_button_is_removed;

        VsUI_CarouselImageViewer   m_CarouselImageViewer;

        /// <summary>
        /// Prize currently shown; it stays null until Set is called.
        /// </summary>
        VsPrize m_prize;

        VsUI_Animator_Slide m_animator_slide;

        GameObject m_go_InstructionPanel;

        /// <summary>
        /// Looks up each widget by child name once, and later methods use these cached references,
        /// so this must run before Set, EnterFrom or any button press.
        /// </summary>
        public void InitCustom()
        {
            m_button_prizes = this.GetChildComponent<Button>("Button_Prizes");
            m_button_prizes.onClick.AddListener(Button_Prizes);

            RectTransform rect = this.GetChildComponent<RectTransform>("Button_Prizes");

            float extraOffset = 22;
            m_v2_offset_if_fulfillment_button_is_removed = 
                new Vector2(0, rect.rect.height + extraOffset);

            m_rawImage_logo       = this.GetChildComponent<RawImage>("Image_Logo");

            m_text_prizeStatus = this.GetChildComponent<TextMeshProUGUI>("Text_PrizeStatus");
            m_text_title = this.GetChildComponent<TextMeshProUGUI>("Text_Title");
            m_rectTr_title = this.GetChildComponent<RectTransform>("Text_Title");
            m_v2_anchoredPos_title = m_rectTr_title.anchoredPosition;
            m_text_prizeDetails = this.GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails");

            m_button_fulfillmentAction = this.GetChildComponent<Button>("Button_ResendEmail");
            m_button_fulfillmentAction.onClick.AddListener(Button_FulfillmentAction);
            // The label is the child named Text directly under the action button; Set rewrites it
            // for each prize type.
            Transform tr_button_fulfillmentActionText = m_button_fulfillmentAction.GetComponent<Transform>().Find("Text");
            m_text_button_fulfillmentAction = tr_button_fulfillmentActionText.GetComponent<TextMeshProUGUI>();

            m_CarouselImageViewer = this.GetComponentInChildren<VsUI_CarouselImageViewer>();

            m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);

            m_go_InstructionPanel = GetChildComponent<Transform>("Image_Instructions").gameObject;
            
            // GetComponentInChildren returns the first ScrollRect found, used here as the page's
            // main scroll area; the details scroll area is found upward from the details text
            // instead.
            m_rectTr_ScrollRectMain = gameObject.GetComponentInChildren<ScrollRect>().transform as RectTransform;

            m_rectTr_ScrollRectPrizeDetails =
                m_text_prizeDetails.GetComponentInParent<ScrollRect>().transform as RectTransform;

            // Only offsetMax, the top-right corner, is stored because Set and
            // SetFulfillmentButtonVisibility only ever move top edges.
            m_v2_MainScrollRectOriginalOffset = m_rectTr_ScrollRectMain.offsetMax;

            m_v2_PrizeDetailsOriginalOffset = m_rectTr_ScrollRectPrizeDetails.offsetMax;
        }

        /// <summary>
        /// Queues the challenges-and-prizes page, switches it straight to its prizes-won view, and
        /// runs one of its update steps right away instead of waiting for the next tick.
        /// </summary>
        public void Button_Prizes()
        {
            VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
            VsUI.Singleton.ChallengesAndPrizes.SetContentViewInstant(VsContentPage.PrizesWon);
            VsUI.Singleton.ChallengesAndPrizes.CustomFixedUpdate();
        }

        /// <summary>
        /// Closes the UI before asking the developer side to fulfill the prize. Only when that call
        /// reports success and the prize is not already in the fulfilled state does it flag the
        /// prize list for reloading and record the fulfillment, so redeeming an already fulfilled
        /// prize changes nothing locally.
        /// </summary>
        protected void FulfillDigital()
        {
            VsUI.Singleton.CloseWeltafen();
            bool developerFulfilled = VersusManager.Singleton.DeveloperFulfillPrize(m_prize);

            if ( (developerFulfilled == true) && (m_prize.state != "fulfilled") )
            {
                VsUI.Singleton.ChallengesAndPrizes.SetDirty(VsContentLoadingCategory.Prizes);
                VersusManager.Singleton.MarkPrizeFulfilled(m_prize, null);
            }
        }

        /// <summary>
        /// Branches on the prize type name: Digital Good is redeemed in place, and any other type
        /// asks for the redemption email to be resent.
        /// </summary>
        public void Button_FulfillmentAction()
        {
            VsLogger.Log($"Button_FulfillmentAction {Time.time}");

            if( m_prize.prizeType.name == "Digital Good" )
            {
                FulfillDigital();
            }
            else
            {
                // The callback runs when the request completes. Success queues the email-sent
                // confirmation page without updating navigation; failure is logged and passed to
                // the critical-error handler, and since nothing follows the return, the callback
                // ends there either way.
                VersusManager.Singleton.ResendRedeemPrizeEmail(m_prize, (NetRequestStatus netStatus) => {
                    if (!netStatus.HasError)
                    {                     
                        VsLogger.Log("[RedeemPrizeEmail] Prize redemption email sent!");
                        VsUIPage vsUIPage_new = VsUIPage.SweepstakesEmailSent;
                        bool b_updateNavOnQueue = false;
                        VsUI.Singleton.QueuePage(vsUIPage_new, b_updateNavOnQueue);
                    }
                    else
                    {
                        VsLogger.Log("[RedeemPrizeEmail] " + netStatus);
                        if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus))
                        {
                            return;
                        }
                    }
                    
                });
            }
        } 

        /// <summary>
        /// Fills the page for one prize. The texture the cache returns now is assigned at once, and
        /// OnTextureDownloaded_Logo resizes the logo when the download reports back.
        /// </summary>
        public void Set(VsPrize _prize)
        {
            m_prize = _prize;
            
            m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(m_prize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);

            m_text_prizeStatus.text = m_prize.GetDateWonAtString();
            m_text_title.text = m_prize.displayName;
            m_text_prizeDetails.text = m_prize.displayDescription;

            m_CarouselImageViewer.Setup(m_prize.imageUrl, m_prize.pictureUrls);

            // Digital goods hide the instruction panel and raise the main scroll area's top edge
            // by the panel's height; for example, a saved top offset of -200 and a 150-high panel
            // give -50. Other types show the panel and restore the saved offset.
            if (m_prize.prizeType.name == "Digital Good")
            {
                SetFulfillmentButtonVisibility(true);
                m_text_button_fulfillmentAction.text = "Redeem Prize";
                m_go_InstructionPanel.SetActive(false);

                m_rectTr_ScrollRectMain.offsetMax = 
                    new Vector2(m_rectTr_ScrollRectMain.offsetMax.x, m_v2_MainScrollRectOriginalOffset.y + ((m_go_InstructionPanel.transform as RectTransform).sizeDelta.y));
            }
            else
            {
                SetFulfillmentButtonVisibility(true);
                m_text_button_fulfillmentAction.text = "Resend Email";
                m_go_InstructionPanel.gameObject.SetActive(true);
                m_rectTr_ScrollRectMain.offsetMax = m_v2_MainScrollRectOriginalOffset;
            }
        }

        /// <summary>
        /// Showing puts the title and details area back at their InitCustom positions. Hiding
        /// raises the details area's top edge by the action button's height and moves the title by
        /// m_v2_offset_if_fulfillment_button_is_removed. Both are measured from the saved
        /// originals, so toggling repeatedly doesn't drift.
        /// </summary>
        void SetFulfillmentButtonVisibility(bool _b_visible)
        {
            m_button_fulfillmentAction.gameObject.SetActive(_b_visible);
            if (_b_visible)
            {
                m_rectTr_title.anchoredPosition = m_v2_anchoredPos_title;
                m_rectTr_ScrollRectPrizeDetails.offsetMax = m_v2_PrizeDetailsOriginalOffset;
            }
            else
            {
                m_rectTr_ScrollRectPrizeDetails.offsetMax =
                    new Vector2(m_rectTr_ScrollRectPrizeDetails.offsetMax.x, m_v2_PrizeDetailsOriginalOffset.y + (m_button_fulfillmentAction.transform as RectTransform).sizeDelta.y);
                m_rectTr_title.anchoredPosition = (m_v2_anchoredPos_title + m_v2_offset_if_fulfillment_button_is_removed);
            }
        }

        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
        {
        }

        /// <summary>
        /// Sizes the logo to the texture's pixel size, caps its height at 72, and gives the
        /// AspectRatioFitter the full texture's width-to-height ratio. For example, a 300x100
        /// texture becomes 300x72 with ratio 3; the ratio is taken before the cap, so the cap
        /// doesn't change it.
        /// </summary>
        public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb)
        {
            m_rawImage_logo.rectTransform.sizeDelta = new Vector2(textureWeb.width, textureWeb.height);
            float ratio = (float)textureWeb.width / (float)textureWeb.height;
            if (m_rawImage_logo.rectTransform.sizeDelta.y > 72)
            {
                m_rawImage_logo.rectTransform.sizeDelta = new Vector2(m_rawImage_logo.rectTransform.sizeDelta.x, 72);
            }
            AspectRatioFitter aspectRatioFit = m_rawImage_logo.GetComponent<AspectRatioFitter>();
            aspectRatioFit.aspectRatio = ratio;
        }

        /// <summary>
        /// Records a prize-detail tap event, then slides in from the right over 0.15 seconds, but
        /// only when arriving from the challenges-and-prizes page; the immediate update applies the
        /// tween's first step at once. The prize is then marked viewed through the details page and
        /// saved, which needs Set to have run.
        /// </summary>
        public void EnterFrom(VsUIPage from)
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_PRIZE_DETAIL, null);
            if (from == VsUIPage.ChallengesAndPrizes)
            {
                m_animator_slide.StartTween(VsUI.Singleton.V2_OFFSCREEN_RIGHT, VsUI.Singleton.V2_CENTERED, .15f, null);

                m_animator_slide.CustomFixedUpdate();
            }

            VersusManager.Singleton.MarkPrizeAsViewed(m_prize.prizeId, VsMeansOfViewingPrize.DetailsPage);
            VersusManager.Singleton.Save();

            Show();
        }

        /// <summary>
        /// Going back to challenges-and-prizes slides out to the right and passes Hide to the tween
        /// as its last argument; any other destination hides at once.
        /// </summary>
        public void ExitTo(VsUIPage to)
        {
            if (to == VsUIPage.ChallengesAndPrizes)
            {
                m_animator_slide.StartTween(VsUI.Singleton.V2_CENTERED, VsUI.Singleton.V2_OFFSCREEN_RIGHT, .15f, Hide);
                m_animator_slide.CustomFixedUpdate();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Advances the slide only while it is running.
        /// </summary>
        public override void CustomFixedUpdate()
        {
            if (m_animator_slide.IsAnimating)
            {
                m_animator_slide.CustomFixedUpdate();
            }
        }

        /// <summary>
        /// These accessors find their child by name on every call rather than returning the cached
        /// fields.
        /// </summary>
        public TextMeshProUGUI PrizeTitleText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); }
        }

        public TextMeshProUGUI InstructionText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_Instructions"); }
        }

        public TextMeshProUGUI ResendEmailButtonText
        {
            // Returns the first TextMeshProUGUI anywhere under the action button, found
            // differently from the label cached in InitCustom.
            get { return this.GetChildComponent<Button>("Button_ResendEmail").GetComponentInChildren<TextMeshProUGUI>(); }
        }

        public TextMeshProUGUI StatusText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_PrizeStatus"); }
        }

        public TextMeshProUGUI PrizeDetailsText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails"); }
        }

        public Image NavigationPanel
        {
            get { return this.GetChildComponent<Image>("Image_Top_Bar"); }
        }

        public Image NavigationFill
        {
            get { return this.GetChildComponent<Image>("Image_Fill"); }
        }

        public Image InstructionPanel
        {
            get { return this.GetChildComponent<Image>("Image_Instructions"); }
        }

        public Image PrizeBackground
        {
            get { return this.GetChildComponent<Image>("Image_PrizeBackground"); }
        }

        public Image PrizeBorder
        {
            get { return this.GetChildComponent<Image>("Image_PrizeBorder"); }
        }

        public Image InstructionBackground
        {
            get { return this.GetChildComponent<Image>("Panel_Main"); }
        }

        public Image MenuShadow
        {
            get { return this.GetChildComponent<Image>("Panel"); }
        }

        public Image LogoImage
        {
            get { return this.GetChildComponent<Image>("Image_Logo"); }
        }

        public Image StatusPanel
        {
            get { return this.GetChildComponent<Image>("Image_PrizeStatus_Bar"); }
        }

        public Button NavigationBackButton
        {
            get { return this.GetChildComponent<Button>("Button_Prizes"); }
        }

        public TextMeshProUGUI NavigationBackButtonText
        {
            get {
                Transform button = GetChildComponent<Transform>("Button_Prizes");
                return button.GetComponentInChildren<TextMeshProUGUI>();
            }
        }

        public Button ResendEmailButton
        {
            get { return this.GetChildComponent<Button>("Button_ResendEmail"); }
        }

        public VsUI_CarouselImageViewer ImageCarousel
        {
            get { return this.GetComponentInChildren<VsUI_CarouselImageViewer>(); }
        }
    }
}
