/*
 * Shows a prize's title, description, logo and image carousel in a pop-up that returns to
 * whichever page opened it. InitCustom caches the widgets and wires the close button, and Set
 * fills them for one prize. EnterFrom remembers the page it came from, so the close button can
 * queue that page again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

namespace Weltafen
{
    public class VsUIPage_PrizeDetailsPopUp : VsUIPage_Base, iVsUIPage
    {
        RawImage m_rawImage_logo;

        TextMeshProUGUI m_text_title;
        TextMeshProUGUI m_text_prizeDetails;

        VsUIPage m_vsUIPage_from;

        VsPrize m_vsPrize;

        VsUI_CarouselImageViewer m_CarouselImageViewer = null;

        /// <summary>
        /// Must run before Set. The close button is looked up under m_tr_panel, while the other
        /// widgets are found by name under this page.
        /// </summary>
        public void InitCustom()
        {
            GetButtonAndAddListener(m_tr_panel, "Button_ClosePopUp", Button_ClosePopUp);

            m_text_title = this.GetChildComponent<TextMeshProUGUI>("Text_Title");
            m_text_prizeDetails = this.GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails");
            m_rawImage_logo = this.GetChildComponent<RawImage>("RawImage_Logo");
            m_CarouselImageViewer = this.GetComponentInChildren<VsUI_CarouselImageViewer>();
        }

        /// <summary>
        /// Queues the page recorded by EnterFrom; before any EnterFrom call, this field holds the
        /// enum's default value.
        /// </summary>
        void Button_ClosePopUp()
        {
            VsUI.Singleton.QueuePage(m_vsUIPage_from, true);
        }

        /// <summary>
        /// The texture the cache returns now is assigned at once, and its size and ratio may change
        /// when OnTextureDownloaded_Logo fires.
        /// </summary>
        public void Set(VsPrize _vsPrize)
        {
            m_vsPrize = _vsPrize;
            m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(m_vsPrize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);

            m_text_prizeDetails.text = m_vsPrize.displayDescription;
            m_text_title.text = m_vsPrize.displayName;
            m_text_prizeDetails.text = m_vsPrize.displayDescription;

            m_CarouselImageViewer.Setup(_vsPrize.imageUrl, _vsPrize.pictureUrls);
        }

        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
        {
        }

        /// <summary>
        /// Same sizing as the details page: pixel size with the height capped at 72, and the
        /// uncapped width-to-height ratio given to the AspectRatioFitter, so a 200x200 texture
        /// becomes 200x72 with ratio 1.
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

        public void EnterFrom(VsUIPage from)
        {
            m_vsUIPage_from = from;
            Show();
        }

        /// <summary>
        /// Hides at once, with no animation, whatever the destination.
        /// </summary>
        public void ExitTo(VsUIPage to)
        {
            Hide();
        }

        /// <summary>
        /// Each accessor finds its child by name on every call instead of using the cached fields.
        /// </summary>
        public TextMeshProUGUI PrizeTitleText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); }
        }

        public TextMeshProUGUI PrizeDetailText
        {
            get { return this.GetChildComponent<TextMeshProUGUI>("Text_PrizeDetails"); }
        }

        public Image Shadow
        {
            get { return this.GetChildComponent<Image>("Image_Shadow"); }
        }

        public Image OverlayBackground
        {
            get { return this.GetChildComponent<Image>("Image_BackgroundOverlay"); }
        }

        public Image PopupBorder
        {
            get { return this.GetChildComponent<Image>("Image_BorderPopup"); }
        }

        public Image PrizeBackground
        {
            get { return this.GetChildComponent<Image>("Image_PrizeBG"); }
        }

        public Image PrizeBorder
        {
            get { return this.GetChildComponent<Image>("Image_PrizeBorder"); }
        }

        public Image PrizeShadow
        {
            get { return this.GetChildComponent<Image>("Image_PrizeShadow"); }
        }

        public Image PopupBackground
        {
            get { return this.GetChildComponent<Image>("Panel"); }
        }

        public Button CloseButton
        {
            get { return this.GetChildComponent<Button>("Button_ClosePopUp"); }
        }

        public VsUI_CarouselImageViewer ImageCarousel
        {
            get { return this.GetComponentInChildren<VsUI_CarouselImageViewer>(); }
        }
    }
}
