/*
 * Shows a challenge the player has already joined, with its prize image, logo, title, rules, a
 * progress bar and the remaining time. InitCustom caches the widgets, wires the back and
 * learn-more buttons and initialises the progress bar. Set fills everything from a VsChallenge,
 * and the logo download callback resizes the logo once its texture arrives. EnterFrom and ExitTo
 * slide the page in from or out to the challenges list, with CustomFixedUpdate stepping the tween,
 * and hide it directly for other destinations. InitCustom must run before Set, and Set must run
 * before the learn-more button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
	public class VsUIPage_ChallengeInProgressDetails : VsUIPage_Base, iVsUIPage
	{
		// Properties
		public TextMeshProUGUI NavigationBackButtonText { get { return GetChildComponent<TextMeshProUGUI>("Text_NavigationBack", false); } }
		/// <summary>
		/// These properties look the child up by name on every read, whereas the methods use the
		/// fields cached in InitCustom.
		/// </summary>
		public TextMeshProUGUI ChallengeDetailsText { get { return GetChildComponent<TextMeshProUGUI>("Text_ChallengeRules", false); } }
		public TextMeshProUGUI TimeRemainingText { get { return GetChildComponent<TextMeshProUGUI>("Text_Time_Remaining", false); } }
		public TextMeshProUGUI ChallengeTitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_Title", false); } }
		public Image NavigationFill { get { return GetChildComponent<Image>("Image_NavigationFill", false); } }
		public TextMeshProUGUI ProgressBarText { get { return GetChildComponent<TextMeshProUGUI>("Text_Percentage", false); } }
		public Image NavigationPanel { get { return GetChildComponent<Image>("Image_Top_Bar", false); } }
		public Image ArrowImage { get { return GetChildComponent<Image>("Image_Arrow", false); } }
		public Image MenuBackground { get { return GetChildComponent<Image>("Image_BG", false); } }
		public Image ChallengeRulesBackground { get { return GetChildComponent<Image>("Panel_Main", false); } }
		public Image MenuShadow { get { return GetChildComponent<Image>("Image_Shadow", false); } }
		public Image ChallengeShadow { get { return GetChildComponent<Image>("Image_ChallengeShadow", false); } }
		public Image ChallengeBackground { get { return GetChildComponent<Image>("Image_ChallengeBG", false); } }
		public Image ChallengeBorder { get { return GetChildComponent<Image>("Image_ChallengeBorder", false); } }
		public Image ProgressBarBackgroundPanel { get { return GetChildComponent<Image>("Image_Progress_Bar", false); } }
		public Image ProgressBarFill { get { return GetChildComponent<Image>("Image_Status_Bar_Fill", false); } }
		public Image ProgressBarBackground { get { return GetChildComponent<Image>("Image_Status_Bar_BG", false); } }
		public Button NavigationBackButton { get { return GetChildComponent<Button>("Button_Challenges", false); } }
		public Button LearnMoreButton { get { return GetChildComponent<Button>("Button_LearnMore", false); } }

		// Variables
		private RawImage m_rawImage_prize;
		private RawImage m_rawImage_logo;
		private VsUIChallengeProgressBar m_progressBar;
		private VsChallenge m_challenge;
		private TextMeshProUGUI m_text_ChallengeName;
		private TextMeshProUGUI m_text_ChallengeDetails;
		private TextMeshProUGUI m_text_TimeRemaining;

		VsUI_Animator_Slide m_animator_slide;

		// methods

		public void InitCustom()
		{
			m_rawImage_prize = GetChildComponent<RawImage>("Image_Challenge", false);

			m_rawImage_logo = GetChildComponent<RawImage>("Image_Logo", false);

			GetChildComponent<Button>("Button_Challenges", false).onClick.AddListener(Button_Challenges);
			GetChildComponent<Button>("Button_LearnMore", false).onClick.AddListener(Button_LearnMore);

			m_text_ChallengeDetails = GetChildComponent<TextMeshProUGUI>("Text_ChallengeRules", false);

			m_progressBar = GetChildComponent<VsUIChallengeProgressBar>("VsChallengeProgressBar", false);
			// The progress bar gets its own Init here, before Set calls SetProgress on it.
			m_progressBar.Init();

			m_text_ChallengeName = GetChildComponent<TextMeshProUGUI>("Text_Title", false);
			m_text_TimeRemaining = GetChildComponent<TextMeshProUGUI>("Text_Time_Remaining", false);

			m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);

			// On the device the UI reports as IPHONEX, vertical scrolling is switched off on the
			// ScrollRects under this page. GetComponentsInChildren without arguments returns only
			// components on active objects.
			if (VsUI.Singleton.GetDeviceID() == DeviceID.IPHONEX)
			{
				ScrollRect[] scrollRects = this.GetComponentsInChildren<ScrollRect>();

				foreach(ScrollRect rect in scrollRects)
				{
					rect.vertical = false;
				}
			}
		}

		public void Button_Challenges()
		{
			VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
		}

		public void Button_LearnMore()
		{
			VsUI.Singleton.PrizeDetailsPopUp.Set(m_challenge.prize);
			VsUI.Singleton.QueuePage(VsUIPage.PrizeDetailsPopUp, true);
		}

		public void Set(VsChallenge _challenge)
		{
			m_challenge = _challenge;
			m_rawImage_prize.texture = VsTextureCache.Singleton.GetWebTexture(m_challenge.prize.imageUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);
			m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(m_challenge.prize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);

			int percent = m_challenge.progressPercentage;
			// The int progressPercentage is handed to the bar unchanged.
			m_progressBar.SetProgress(percent);

			// An expired challenge shows its own TimeRemainingMessage. Otherwise the text shows
			// only TimeRemaining.Days, so a Days value of 3 gives "3 Days Remaining", or it is
			// cleared when showTimeRemaining is false.
			if (_challenge.IsExpired)
			{
				m_text_TimeRemaining.text = m_challenge.TimeRemainingMessage;
			}
			else
			{
				if (m_challenge.showTimeRemaining)
				{
					m_text_TimeRemaining.text = m_challenge.TimeRemaining.Days.ToString() + " Days Remaining";
				}
				else
				{
					m_text_TimeRemaining.text = string.Empty;
				}
			}

			m_text_ChallengeName.text = m_challenge.prize.displayName;
			m_text_ChallengeDetails.text = m_challenge.displayLongDescription;
		}

		public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
		{

		}

		public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb)
		{
			// The logo is first sized to the texture's pixel dimensions, then its height is capped
			// at 72 while its width is kept. The AspectRatioFitter gets the texture's own
			// width-to-height ratio. For a 300 x 120 texture, sizeDelta becomes (300, 72) and the
			// ratio is 2.5.
			m_rawImage_logo.rectTransform.sizeDelta = new Vector2(textureWeb.width, textureWeb.height);

			// Both sides are cast to float so the ratio keeps its fraction; integer division would
			// give 2 instead of 2.5 for 300 x 120.
			float ratio = (float)textureWeb.width / (float)textureWeb.height;

			if(m_rawImage_logo.rectTransform.sizeDelta.y > 72)
			{
				m_rawImage_logo.rectTransform.sizeDelta = new Vector2(m_rawImage_logo.rectTransform.sizeDelta.x, 72);
			}

			m_rawImage_logo.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
		}

		public void EnterFrom(VsUIPage from)
		{
			if (from == VsUIPage.ChallengesAndPrizes)
			{
				// The slide-in plays only when arriving from the challenges list, moving from
				// offscreen right to centred over 0.15, with one step run immediately.
				m_animator_slide.StartTween(VsUI.Singleton.V2_OFFSCREEN_RIGHT, VsUI.Singleton.V2_CENTERED, 0.15f, null);
				m_animator_slide.CustomFixedUpdate();
			}

			Show();
		}

		public void ExitTo(VsUIPage to)
		{
			if (to == VsUIPage.ChallengesAndPrizes)
			{
				// Hide is the tween's completion callback, so returning to the list hides the page
				// only after it has slid offscreen; every other target hides it at once.
				m_animator_slide.StartTween(VsUI.Singleton.V2_CENTERED, VsUI.Singleton.V2_OFFSCREEN_RIGHT, 0.15f, Hide);
				m_animator_slide.CustomFixedUpdate();
			}
			else
			{
				Hide();
			}
		}

		public override void CustomFixedUpdate()
		{
			// The tween advances only here, and only while the animator reports it is animating.
			if (m_animator_slide.IsAnimating)
			{
				m_animator_slide.CustomFixedUpdate();
			}
		}
	}
}
