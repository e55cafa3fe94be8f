/*
 * Shows a won prize with its image, logo and redemption instructions, and decides where Continue
 * leads. InitCustom finds the child widgets under m_tr_panel and clears any continue delegate. Set
 * stores the prize, requests both textures from the cache and picks instruction text from the
 * prize type name. Button_Continue runs a delegate supplied through SetContinueButtonDelegate if
 * there is one, and otherwise queues the ChallengesAndPrizes page. Enter and exit report the
 * stored prize to VsCallbackManager before showing or hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;


namespace Weltafen
{
    public class VsUIPage_ChallengeWon : VsUIPage_Base, iVsUIPage
    {
        RawImage m_rawImage_prize;
        RawImage m_rawImage_logo;
        TMPro.TextMeshProUGUI m_text_instructions;
        VsPrize m_vsPrize;
        /// <summary>
        /// Optional override for Continue; null means the default ChallengesAndPrizes page.
        /// </summary>
        FuncContinueButton m_func_continue_button;

        public VsUIPage_ChallengeWon() {  }


        #region iVsUIPage interface
        public void InitCustom()
        {
            Transform t = m_tr_panel.Find("RawImage_Prize");
            m_rawImage_prize = t.GetComponent<RawImage>();

            t = m_tr_panel.Find("RawImage_Logo");
            m_rawImage_logo = t.GetComponent<RawImage>();

            m_text_instructions = GetText(m_tr_panel, "Text_Instructions");

            GetButtonAndAddListener(m_tr_panel, "Button_Continue", Button_Continue);
            // Starts with no override, so until SetContinueButtonDelegate is called Continue uses
            // the default page.
            m_func_continue_button = null;
        }


        public void EnterFrom(VsUIPage from)
        {
            VsCallbackManager.Singleton.Call(VsUIPage.ChallengeWon, EnterOrExit.Enter, m_vsPrize);

            Show();
        }


        public void ExitTo(VsUIPage to)
        {
            VsCallbackManager.Singleton.Call(VsUIPage.ChallengeWon, EnterOrExit.Exit, m_vsPrize);
            Hide();
        }


        void Button_Continue()
        {
            // A delegate set by an earlier SetContinueButtonDelegate stays in place for later
            // presses, since nothing here clears it after use.
            if (m_func_continue_button != null)
            {
                m_func_continue_button();
            }
            else
            {
                VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
            }            
        }
        #endregion iVsUIPage interface


        public void Set(VsPrize _vsPrize)
        {
            // Set must run after InitCustom, which caches the images and the instruction text it
            // writes to.
            m_vsPrize = _vsPrize;
            m_rawImage_prize.texture = VsTextureCache.Singleton.GetWebTexture(m_vsPrize.imageUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);
            m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(m_vsPrize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);

            // The match is on exact, case-sensitive type names; for example a type named "digital
            // good" falls to the default branch and shows the prize's displayDescription instead.
            switch (_vsPrize.prizeType.name)
            {
                case "Digital Good":
                    m_text_instructions.text = "Go to My Prizes in Weltafen to redeem your prize.";
                    break;
                case "Physical Good":
                    m_text_instructions.text = "Check your email for redemption instructions or continue to view your prize.";
                    break;
                case "Sweepstake Ticket":
                    m_text_instructions.text = "Go to My Sweepstakes in Weltafen to view your entry.";
                    break;
                default:
                    m_text_instructions.text = m_vsPrize.displayDescription;
                    break;
            }      
        }


        /// <summary>
        /// Passing null restores the default route to ChallengesAndPrizes.
        /// </summary>
        public void SetContinueButtonDelegate(FuncContinueButton _func)
        {
            m_func_continue_button = _func;
        }


        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
        {
        }


        public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb)
        {
        }


        /// <summary>
        /// Each accessor repeats a by-name child lookup on every read.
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
