/*
 * Shows one challenge the player can join, with its prize image, logo, name and rules, and lets
 * the player accept it. InitCustom caches the child widgets and wires the three buttons. Set fills
 * the widgets from a VsChallenge. EnterFrom and ExitTo run the page transitions, and
 * CustomFixedUpdate steps the slide tween between them. Accepting first fetches the agreements the
 * player still has to sign and joins only when none remain; OnJoinedChallenge then opens the
 * challenge-started page and reloads the challenge lists. InitCustom must run before Set, and Set
 * must run before either action button is used, because they read the fields those calls assign.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
	public class VsUIPage_ChallengeDetails : VsUIPage_Base, iVsUIPage
	{
		/// <summary>
		/// Each of these properties calls GetChildComponent by child name every time it is read,
		/// whereas InitCustom stores the widgets the methods use in fields once.
		/// </summary>
		public TextMeshProUGUI ChallengeTitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_Title", false); } }
		public TextMeshProUGUI ChallengeDetailsText { get { return GetChildComponent<TextMeshProUGUI>("Text_ChallengeRules", false); } }
		public Image MenuShadow { get { return GetChildComponent<Image>("Image_Shadow", false); } }
		public Image NavigationPanel { get { return GetChildComponent<Image>("Image_Navigation_Fill", false); } }
		public Image NavigationShadow { get { return GetChildComponent<Image>("Image_Top_Bar", false); } }
		public Image ChallengeBackground { get { return GetChildComponent<Image>("Image_ChallengeBackground", false); } }
		public Image ChallengeBorder { get { return GetChildComponent<Image>("Image_ChallengeBorder", false); } }
		public Image ChallengeRulesBackground { get { return GetChildComponent<Image>("Panel", false); } }
		public RawImage ChallengeImage { get { return GetChildComponent<RawImage>("Image_Challenge", false); } }
		public RawImage LogoImage { get { return GetChildComponent<RawImage>("Image_Logo", false); } }
		public Button NavigationBackButton { get { return GetChildComponent<Button>("Button_Challenges", false); } }
		public Button LearnMoreButton { get { return GetChildComponent<Button>("Button_LearnMore", false); } }
		public Button AcceptChallengeButton { get { return GetChildComponent<Button>("Button_AcceptChallenge", false); } }

		// Variables
		private Button m_button_acceptChallenge;
		private RawImage m_rawImage_prize;
		private RawImage m_rawImage_logo;
		/// <summary>
		/// This is the challenge passed to Set. The accept and learn-more handlers read it, and it
		/// is sent with the enter and exit callbacks.
		/// </summary>
		private VsChallenge m_challenge;
		private TextMeshProUGUI m_ChallengeNameText;
		private TextMeshProUGUI m_ChallengeDetailsText;

		VsUI_Animator_Slide m_animator_slide;

		// methods

		public void InitCustom()
		{
			// The local named m_challenge here is the Image_Challenge transform, not the field.
			// The learn-more button is looked up under it, and the accept button directly under
			// the panel.
			Transform m_topbar = m_tr_panel.Find("Image_Top_Bar");
			Transform m_challenge = m_tr_panel.Find("Image_Challenge");
			m_rawImage_prize = m_challenge.GetComponent<RawImage>();

			Transform m_logo = m_tr_panel.Find("Image_Logo");
			m_rawImage_logo = m_logo.GetComponent<RawImage>();

			GetButtonAndAddListener(m_topbar, "Button_Challenges", Button_Challenges);
			m_button_acceptChallenge = GetButtonAndAddListener(m_tr_panel, "Button_AcceptChallenge", Button_AcceptChallenge);
			GetButtonAndAddListener(m_challenge, "Button_LearnMore", Button_LearnMore);

			m_ChallengeNameText = GetChildComponent<TextMeshProUGUI>("Text_Title", false);
			m_ChallengeDetailsText = GetChildComponent<TextMeshProUGUI>("Text_ChallengeRules", false);

			// The slide animator moves this page's RectTransform and is driven by EnterFrom,
			// ExitTo and CustomFixedUpdate.
			m_animator_slide = new VsUI_Animator_Slide(m_rectTransform);
		}

		public void Button_Challenges()
		{
			VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
		}

		public void Button_AcceptChallenge()
		{
			// Disabled so repeated taps cannot send several join requests; it is re-enabled when
			// the request ends without joining, or in OnJoinedChallenge.
			m_button_acceptChallenge.enabled = false;
			VersusManager.Singleton.GetAgreements(delegate (NetRequestStatus netStatus)
			{
				if (netStatus.HasError)
				{
					m_button_acceptChallenge.enabled = true;
					if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus)) return;
				}
				else
				{

					// Any outstanding agreement takes priority: the terms popup is queued and no
					// join request is sent, so accepting takes another tap after the agreements
					// are handled.
					if (VersusManager.Singleton.Agreements.Length > 0)
					{
						m_button_acceptChallenge.enabled = true;
						VsUI.Singleton.QueuePage(VsUIPage.NewTOSPopup, false);
					}
					else
					{
						VersusManager.Singleton.JoinChallenge(m_challenge, OnJoinedChallenge);
					}
				}
			});
		}

		private void OnJoinedChallenge(NetRequestStatus _netStatus, VsChallenge _result)
		{
			// The button is re-enabled before the status is checked, so it works again whether the
			// join failed or succeeded.
			m_button_acceptChallenge.enabled = true;
			if (_netStatus.HasError)
			{
				VsLogger.Log("[Error joining challenge] " + _netStatus + " " + Time.time);
				if (VsUI.Singleton.HandleCriticalAPIErrors(_netStatus)) { return; }
			}
			else
			{
				VsLogger.Log("[Joined challenge] " + Time.time);
				// The join callback receives the server's result, while the challenge-started page
				// is filled from the locally held m_challenge.
				VsCallbackManager.Singleton.Call(VsChallengeCallbacks.JoinChallenge, _result);

				// show the challenge started page
				VsUI.Singleton.ChallengeStarted.Set(m_challenge);
				VsUI.Singleton.QueuePage(VsUIPage.ChallengeStarted, true);

				VsChallenge newChallenge = m_challenge;
				newChallenge.challengeInstanceId = _result.challengeInstanceId;

				// update the lists
				VsUI.Singleton.SetDirty(VsContentLoadingCategory.AvailableChallenges);
				VsUI.Singleton.SetDirty(VsContentLoadingCategory.ActiveChallenges);

				// This requests page index 0 of the active challenges; on success only the My
				// Progress tab label is refreshed.
				int currentPage = 0;
				VersusManager.Singleton.GetActiveChallenges(currentPage, delegate (NetRequestStatus netStatus)
				{
					if (!netStatus.HasError)
					{
						VsLogger.Log("[Active Challenges received] " + Time.time);
						VsUI.Singleton.ChallengesAndPrizes.RefreshMyProgressTabLabel();
					}
					else
					{
						VsLogger.Log("[Error requesting active challenges] " + netStatus + " " + Time.time);
						if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus)) return;
					}
				});
			}
		}

		public void Button_LearnMore()
		{
			// Analytics
			VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_CHALLENGE_DETAIL_LEARN_MORE, null);
			// End Analytics
			VsUI.Singleton.PrizeDetailsPopUp.Set(m_challenge.prize);
			VsUI.Singleton.QueuePage(VsUIPage.PrizeDetailsPopUp, true);
		}

		public void Set(VsChallenge _challenge)
		{
			m_challenge = _challenge;
			// GetWebTexture's return value is assigned at once, and its callback is passed for
			// when the download ends; both images use the same Rect(0, 0, 1, 1).
			m_rawImage_prize.texture = VsTextureCache.Singleton.GetWebTexture(m_challenge.prize.imageUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);
			m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(m_challenge.prize.logoUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Logo);
			m_ChallengeNameText.text = m_challenge.prize.displayName;
			m_ChallengeDetailsText.text = m_challenge.displayLongDescription;
		}

		public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb)
		{

		}

		public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb)
		{
		}

		public void EnterFrom(VsUIPage from)
		{
			// Analytics
			VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_CHALLENGE_DETAIL, null);
			// End Analytics
			if (from == VsUIPage.ChallengesAndPrizes)
			{
				// The slide-in plays only when arriving from the challenges list, moving from
				// offscreen right to centred over 0.15. One step runs immediately so the first
				// frame already moves, and later steps come from CustomFixedUpdate.
				m_animator_slide.StartTween(VsUI.Singleton.V2_OFFSCREEN_RIGHT, VsUI.Singleton.V2_CENTERED, 0.15f, null);
				m_animator_slide.CustomFixedUpdate();
			}

			// Listeners hear about the entry, with the current challenge, before the page is
			// shown.
			VsCallbackManager.Singleton.Call(VsUIPage.ChallengeDetails, EnterOrExit.Enter, m_challenge);
			Show();
		}

		public void ExitTo(VsUIPage to)
		{
			// The exit callback fires before any animation starts.
			VsCallbackManager.Singleton.Call(VsUIPage.ChallengeDetails, EnterOrExit.Exit, m_challenge);

			// Going back to the list slides the page out, and Hide runs as the tween's completion
			// callback. Opening the prize popup calls neither a tween nor Hide. Any other target
			// hides the page at once.
			if (to == VsUIPage.ChallengesAndPrizes)
			{
				m_animator_slide.StartTween(VsUI.Singleton.V2_CENTERED, VsUI.Singleton.V2_OFFSCREEN_RIGHT, 0.15f, Hide);
				m_animator_slide.CustomFixedUpdate();
			}
			else if (to == VsUIPage.PrizeDetailsPopUp)
			{

			}
			else
			{
				Hide();
			}
		}

		public override void CustomFixedUpdate()
		{
			// The animator is stepped only while a tween is running.
			if (m_animator_slide.IsAnimating)
			{
				m_animator_slide.CustomFixedUpdate();
			}
		}
	}
}
