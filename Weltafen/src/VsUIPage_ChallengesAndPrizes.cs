/*
 * Drives a two-level tabbed screen: a Challenges or Prizes tab, each split into a left and a right
 * sub-tab, giving four content pages, each backed by its own scroll view, slide animator and
 * empty-list message. Button handlers and page transitions only change the tab state and raise
 * m_b_shouldRefreshContentView. The actual switch happens on the next CustomFixedUpdate:
 * RefreshContentView starts a coroutine that fetches data from VersusManager, shows the chosen
 * page root, restyles the tabs and slides the old page out and the new one in. After loading, each
 * page shows its items, a location banner or a full-page empty-list message. InitCustom must run
 * before anything else because every other member uses the references it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace Weltafen {
	public class VsUIPage_ChallengesAndPrizes : VsUIPage_Base, iVsUIPage {
		// local variables
		Image m_image_dimmedForeground;
		/// <summary>
		/// Alpha of this group is the dim overlay strength; it starts at 0 and is tweened to
		/// F_DIM_AMOUNT while a pop-up page sits on top.
		/// </summary>
		CanvasGroup m_canvasGroup_dimmedForeground;
		GameObject m_go_emptyResults;

		// UI components
		Button m_button_myPrizes;
		Button m_button_challenges;
		Image m_image_button_subtab_left;
		Image m_image_subtab_left_border;
		Image m_image_button_subtab_right;
		Image m_image_subtab_right_border;

		GameObject m_go_header;
		TextMeshProUGUI m_text_header;

		RectTransform m_rectTr_itemfield;
		TextMeshProUGUI m_text_subtab_left;
		TextMeshProUGUI m_text_subtab_right;
		TextMeshProUGUI m_text_emptyField_title;
		TextMeshProUGUI m_text_emptyField_description;

		/// <summary>
		/// The underscore under the top tab bar only moves horizontally, between the two cached
		/// positions below.
		/// </summary>
		RectTransform   m_rectTr_underscore;
		/// <summary>
		/// X comes from the Challenges button and y from the underscore itself, so the slide keeps
		/// the underscore's height.
		/// </summary>
		Vector2         m_v2_underscore_left_position;
		Vector2         m_v2_underscore_right_position;
		VsUI_Animator_Slide m_animator_underscore_slide;

		// custom content scroll views
		VsScrollView_NewChallenges      m_newChallenges;
		VsScrollView_ChallengesInProgress m_challengesInProgress;
		VsScrollView_PrizesWon          m_prizesWon;
		VsScrollView_MySweepstakes      m_mySweepstakes;
		/// <summary>
		/// Indexed by (int)VsContentPage in SetContentView, so the order here must match that enum:
		/// new challenges, in progress, prizes won, sweepstakes.
		/// </summary>
		GameObject[] m_a_go_scrollView_roots;

		// animators
		VsUI_Animator_Slide m_animator_newChallenges_slide;
		VsUI_Animator_Slide m_animator_challengesInProgress_slide;
		VsUI_Animator_Slide m_animator_prizesWon_slide;
		VsUI_Animator_Slide m_animator_mySweepstakes_slide;

		// enums
		VsContentTab m_currentContentTab;
		/// <summary>
		/// The remembered sub-tab for each top tab, so switching top tabs brings back the sub-tab
		/// last chosen there.
		/// </summary>
		VsChallengeTab m_currentChallengeTab;
		VsPrizesTab m_currentPrizesTab;
		/// <summary>
		/// Set in RefreshContentView; the previous page is what slides out and what SetContentView
		/// keeps active during the slide.
		/// </summary>
		VsContentPage m_current_contentPage;
		VsContentPage m_previous_contentPage;

		// colors
		Color m_color_ActiveTabColor;
		/// <summary>
		/// Read from the sub-tab images as authored in InitCustom, where the left sub-tab carries
		/// the active look and the right one the inactive look.
		/// </summary>
		Color m_color_ActiveTabBorderColor;
		Color m_color_InactiveTabColor;
		Color m_color_InactiveTabBorderColor;
		Color m_color_activeButton_text_color;
		Color m_color_inactiveButton_text_color;

		// cache
		VsUI_Animator_Fade m_animator_fade_dim;

		VsUI_EmptyListMessage m_newChallenges_emptyListMessage;
		VsUI_EmptyListMessage m_challengesInProgress_emptyListMessage;
		VsUI_EmptyListMessage m_prizesWon_emptyListMessage;
		VsUI_EmptyListMessage m_mySweepstakes_emptyListMessage;

		TextMeshProUGUI m_text_UnseenPrizeCount;
		Image m_image_UnseenPrizeCountBackground;

		/// <summary>
		/// Small sprite is used for counts 1 to 99 and large for the "99+" label, see
		/// SetUnseenPrizeCountBadge.
		/// </summary>
		[HideInInspector] public Sprite UnseenPrizeBackgroundSpriteSmall;
		[HideInInspector] public Sprite UnseenPrizeBackgroundSpriteLarge;

		/// <summary>
		/// The item field's top offset with no header shown; ShowHeader subtracts the header text
		/// height from it and HideHeader restores it.
		/// </summary>
		float m_f_top_of_scrollview_without_header;

		/// <summary>
		/// Deferred refresh request: handlers only set it and CustomFixedUpdate consumes it, so
		/// several presses in one tick lead to a single RefreshContentView.
		/// </summary>
		bool m_b_shouldRefreshContentView;

		/// <summary>
		/// While false, animators are not stepped each tick; after a refresh every tween is ended
		/// at once instead.
		/// </summary>
		private static bool M_B_ANIMATIONS_ON = false;

		/// <summary>
		/// Set by every tab and sub-tab handler and read by RefreshContentView to choose the slide
		/// direction.
		/// </summary>
		private LeftOrRight m_lr_lastDirectionPressed;

		/// <summary>
		/// Also used as the underscore slide duration in SetUnderscorePosition.
		/// </summary>
		private const float F_DIM_DURATION = 0.15f;
		private const float F_DIM_AMOUNT = 0.5f;

		/// <summary>
		/// Looks up every child by name and caches it; Transform.Find returns null for a missing
		/// name, so the following GetComponent call would throw and the page would be left half set
		/// up.
		/// </summary>
		public void InitCustom() {
			// local variables
			Transform tr_image_DimmedForeground = m_tr_canvas.Find("Image_DimmedForeground");
			m_image_dimmedForeground = tr_image_DimmedForeground.GetComponent<Image>();
			m_image_dimmedForeground.color = Color.black;
			m_canvasGroup_dimmedForeground = tr_image_DimmedForeground.GetComponent<CanvasGroup>();
			// The overlay starts fully transparent; FadeInDim and FadeOutDim tween this alpha
			// between 0 and F_DIM_AMOUNT.
			m_canvasGroup_dimmedForeground.alpha = 0f;
			// top bar, Challenges, MyProgress etc.
			Transform tr_Image_Top_Bar = m_tr_panel.Find("Image_Top_Bar");
			GetButtonAndAddListener(tr_Image_Top_Bar, "Button_Home", Button_Home);
			GetButtonAndAddListener(tr_Image_Top_Bar, "Button_MyAccount", Button_MyAccount);
			// tab bar
			Transform tr_Image_Tab_Bar = m_tr_panel.Find("Image_Tab_Bar");
			// Both top tab buttons are kept so their x positions can serve as the underscore
			// targets below.
			m_button_myPrizes = GetButtonAndAddListener(tr_Image_Tab_Bar, "Button_MyPrizes", Button_MyPrizes);
			m_button_challenges = GetButtonAndAddListener(tr_Image_Tab_Bar, "Button_Challenges", Button_Challenges);
			Transform tr_Image_Tab_Underscore = tr_Image_Tab_Bar.Find("Image_Tab_Underscore");
			m_rectTr_underscore = tr_Image_Tab_Underscore.GetComponent<RectTransform>();
			m_animator_underscore_slide = new VsUI_Animator_Slide(m_rectTr_underscore);
			// subtab bar
			Transform tr_Image_SubTab_Bar = m_tr_panel.Find("Image_SubTab_Bar");
			GetButtonAndAddListener(tr_Image_SubTab_Bar, "Button_SubTab_Left", Button_SubTab_Left);
			GetButtonAndAddListener(tr_Image_SubTab_Bar, "Button_SubTab_Right", Button_SubTab_Right);
			m_text_subtab_left  = GetTextFromButton(tr_Image_SubTab_Bar, "Button_SubTab_Left");
			m_text_subtab_right = GetTextFromButton(tr_Image_SubTab_Bar, "Button_SubTab_Right");
			m_image_button_subtab_left = GetImageFromButton(tr_Image_SubTab_Bar, "Button_SubTab_Left");
			m_image_button_subtab_right = GetImageFromButton(tr_Image_SubTab_Bar, "Button_SubTab_Right");
			m_image_subtab_left_border = GetChildComponent<Image>("Image_SubTab_Left_Border");
			m_image_subtab_right_border = GetChildComponent<Image>("Image_SubTab_Right_Border");
			// scroll views
			Transform tr_Image_ItemField = m_tr_panel.Find("Image_Item_Field");
			m_rectTr_itemfield = tr_Image_ItemField.GetComponent<RectTransform>();
			// Captured before HideHeader runs, since HideHeader writes this value back into
			// offsetMax.
			m_f_top_of_scrollview_without_header = m_rectTr_itemfield.offsetMax.y;
			Transform tr_Image_Header = m_tr_panel.Find("Image_Header");
			m_go_header = tr_Image_Header.gameObject;
			Transform tr_Text_Header = tr_Image_Header.Find("Text_Header");
			m_text_header = tr_Text_Header.GetComponent<TextMeshProUGUI>();
			// hide header because we haven't loaded results yet
			HideHeader();
			Transform tr_scrollView_ChallengersNew = tr_Image_ItemField.Find("Challenges_New");
			Transform tr_scrollView_newChallenges = tr_scrollView_ChallengersNew.Find("Scroll View");
			m_newChallenges = tr_scrollView_newChallenges.GetComponent<VsScrollView_NewChallenges>();
			// Each scroll view gets the resource path of its item prefab; the two prize lists
			// share one prefab.
			m_newChallenges.Init("Prefabs/VsUIChallengeItem");

			// The slide animator moves the page container that holds both the scroll view and its
			// empty-list message, so both slide together.
			RectTransform rectTr_newChallenges = tr_scrollView_ChallengersNew.GetComponent<RectTransform>();
			m_animator_newChallenges_slide = new VsUI_Animator_Slide(rectTr_newChallenges);

			m_newChallenges_emptyListMessage = tr_scrollView_ChallengersNew.Find("Empty_List_Message").GetComponent<VsUI_EmptyListMessage>();
			m_newChallenges_emptyListMessage.Init();

			Transform tr_scrollView_ChallengersInProgress = tr_Image_ItemField.Find("Challenges_MyProgress");
			Transform tr_scrollView_challengesInProgress = tr_scrollView_ChallengersInProgress.Find("Scroll View");
			m_challengesInProgress = tr_scrollView_challengesInProgress.GetComponent<VsScrollView_ChallengesInProgress>();
			m_challengesInProgress.Init("Prefabs/VsUIChallengeProgressItem");

			RectTransform rectTr_challengesInProgress = tr_scrollView_ChallengersInProgress.GetComponent<RectTransform>();
			m_animator_challengesInProgress_slide = new VsUI_Animator_Slide(rectTr_challengesInProgress);

			m_challengesInProgress_emptyListMessage = tr_scrollView_ChallengersInProgress.Find("Empty_List_Message").GetComponent<VsUI_EmptyListMessage>();
			m_challengesInProgress_emptyListMessage.Init();

			Transform tr_scrollView_PrizesWon = tr_Image_ItemField.Find("Prizes_Won");
			Transform tr_scrollview_prizesWon = tr_scrollView_PrizesWon.Find("Scroll View");
			m_prizesWon = tr_scrollview_prizesWon.GetComponent<VsScrollView_PrizesWon>();
			m_prizesWon.Init("Prefabs/VsUIPrizeItem");

			RectTransform rectTr_prizesWon = tr_scrollView_PrizesWon.GetComponent<RectTransform>();
			m_animator_prizesWon_slide = new VsUI_Animator_Slide(rectTr_prizesWon);

			m_prizesWon_emptyListMessage = tr_scrollView_PrizesWon.Find("Empty_List_Message").GetComponent<VsUI_EmptyListMessage>();
			m_prizesWon_emptyListMessage.Init();

			Transform tr_scrollView_MySweepstakes = tr_Image_ItemField.Find("Prizes_MySweepstakes");
			Transform tr_scrollView_mySweepstakes = tr_scrollView_MySweepstakes.Find("Scroll View");
			m_mySweepstakes = tr_scrollView_mySweepstakes.GetComponent<VsScrollView_MySweepstakes>();
			m_mySweepstakes.Init("Prefabs/VsUIPrizeItem");

			RectTransform rectTr_mySweepstakes = tr_scrollView_MySweepstakes.GetComponent<RectTransform>();
			m_animator_mySweepstakes_slide = new VsUI_Animator_Slide(rectTr_mySweepstakes);

			m_mySweepstakes_emptyListMessage = tr_scrollView_MySweepstakes.Find("Empty_List_Message").GetComponent<VsUI_EmptyListMessage>();
			m_mySweepstakes_emptyListMessage.Init();

			m_animator_fade_dim = new VsUI_Animator_Fade(m_canvasGroup_dimmedForeground);

			// array
			m_a_go_scrollView_roots = new GameObject[4]{
				tr_scrollView_ChallengersNew.gameObject,
				tr_scrollView_ChallengersInProgress.gameObject,
				tr_scrollView_PrizesWon.gameObject,
				tr_scrollView_MySweepstakes.gameObject
			};

			// cache
			m_color_ActiveTabColor = m_image_button_subtab_left.color;
			// The inactive colors are taken from the right sub-tab, so the scene must start with
			// the left sub-tab styled active for SetActiveSubTabButton to restyle correctly.
			m_color_ActiveTabBorderColor = m_image_subtab_left_border.color;
			m_color_InactiveTabColor = m_image_button_subtab_right.color;
			m_color_InactiveTabBorderColor = m_image_subtab_right_border.color;
			m_color_activeButton_text_color = m_text_subtab_left.color;
			m_color_inactiveButton_text_color = m_text_subtab_right.color;

			// enums
			m_currentChallengeTab = VsChallengeTab.NewChallenges;
			// The defaults are the left sub-tab of each top tab; m_currentContentTab and
			// m_current_contentPage keep their enum defaults.
			m_currentPrizesTab = VsPrizesTab.PrizesWon;

			// positions
			m_v2_underscore_left_position   = new Vector2(((RectTransform)m_button_challenges.transform).anchoredPosition.x, m_rectTr_underscore.anchoredPosition.y);
			// Example: with the Challenges button at x = -180, the Prizes button at x = 180 and
			// the underscore at y = -4, the targets are (-180, -4) and (180, -4).
			m_v2_underscore_right_position  = new Vector2(((RectTransform)m_button_myPrizes.transform).anchoredPosition.x,  m_rectTr_underscore.anchoredPosition.y);

			// Starts under the Challenges button without a tween.
			m_rectTr_underscore.anchoredPosition = m_v2_underscore_left_position;

			m_text_UnseenPrizeCount    = GetChildComponent<TextMeshProUGUI>("Text_UnseenPrizeCount");
			m_image_UnseenPrizeCountBackground = GetChildComponent<Image>("Image_UnseenPrizeCountBackground");
		}

		/// <summary>
		/// Resets all four lists; SetDirty resets only the lists fed by one data category.
		/// </summary>
		public void Reinit() {
			m_newChallenges.Reinit();
			m_challengesInProgress.Reinit();
			m_prizesWon.Reinit();
			m_mySweepstakes.Reinit();
		}

		/// <summary>
		/// Prizes resets both prize lists because both load from VersusManager.Singleton.Prizes; a
		/// category not listed here changes nothing.
		/// </summary>
		public void SetDirty(VsContentLoadingCategory _contentLoadingCategory) {
			switch (_contentLoadingCategory) {
				case VsContentLoadingCategory.ActiveChallenges:
					m_challengesInProgress.Reinit();
					break;

				case VsContentLoadingCategory.AvailableChallenges:
					m_newChallenges.Reinit();
					break;

				case VsContentLoadingCategory.Prizes:
					m_prizesWon.Reinit();
					m_mySweepstakes.Reinit();
					break;
			}
		}

		/// <summary>
		/// Maps the tab pair to one content page, loads and shows it, moves the underscore,
		/// restyles the sub-tabs, then slides from the previous page to the new one.
		/// </summary>
		public void RefreshContentView() {
			// Must be saved before any branch overwrites m_current_contentPage, because
			// SetContentView and the slide both read the previous page.
			m_previous_contentPage = m_current_contentPage;

			// The four checks are exclusive, since each needs a different content-tab and sub-tab
			// pair, so at most one branch runs per call.
			if (m_currentContentTab == VsContentTab.Challenges) { // NEW CHALLENGES
				if (m_currentChallengeTab == VsChallengeTab.NewChallenges) {
					m_current_contentPage = VsContentPage.NewChallenges;
					LoadContentView(VsContentPage.NewChallenges);
					SetContentView(VsContentPage.NewChallenges);
					SetUnderscorePosition(LeftOrRight.Left);
					SetActiveSubTabButton(LeftOrRight.Left);
				}
			}
			if (m_currentContentTab == VsContentTab.Challenges) { // MY PROGRESS
				if (m_currentChallengeTab == VsChallengeTab.MyProgress) {
					m_current_contentPage = VsContentPage.MyProgress;
					LoadContentView(VsContentPage.MyProgress);
					SetContentView(VsContentPage.MyProgress);
					// The underscore tracks the top tab, so both challenge pages put it on the
					// left and both prize pages on the right.
					SetUnderscorePosition(LeftOrRight.Left);
					SetActiveSubTabButton(LeftOrRight.Right);
				}
			}
			if (m_currentContentTab == VsContentTab.Prizes) { // PRIZES WON
				if (m_currentPrizesTab == VsPrizesTab.PrizesWon) {
					m_current_contentPage = VsContentPage.PrizesWon;
					LoadContentView(VsContentPage.PrizesWon);
					SetContentView(VsContentPage.PrizesWon);
					SetUnderscorePosition(LeftOrRight.Right);
					SetActiveSubTabButton(LeftOrRight.Left);
				}
			}
			if (m_currentContentTab == VsContentTab.Prizes) { // MY SWEEPSTAKES
				if (m_currentPrizesTab == VsPrizesTab.Sweepstakes) {
					m_current_contentPage = VsContentPage.Sweepstakes;
					LoadContentView(VsContentPage.Sweepstakes);
					SetContentView(VsContentPage.Sweepstakes);
					SetUnderscorePosition(LeftOrRight.Right);
					SetActiveSubTabButton(LeftOrRight.Right);
				}
			}

			// Uses the direction of the last button pressed; when the page did not change,
			// SlideContentPages returns without moving anything.
			SlideContentPages(m_previous_contentPage, m_current_contentPage, m_lr_lastDirectionPressed);
		}

		/// <summary>
		/// Returning on equal pages stops a page from sliding out and straight back in when the
		/// state is refreshed without a change.
		/// </summary>
		void SlideContentPages(VsContentPage _from, VsContentPage _to, LeftOrRight _slideDirection) {
			if (_from == _to) {
				return;
			}
			// out
			SlideContentPage(_from, false, _slideDirection);
			// in
			SlideContentPage(_to, true, _slideDirection);
		}

		/// <summary>
		/// Each tween lasts 0.5 seconds and runs between VsUI's shared off-screen and centered
		/// positions.
		/// </summary>
		void SlideContentPage(VsContentPage _page, bool _slide_in, LeftOrRight _slideDirection) {
			// get animator

			VsUI_Animator_Slide animator = GetAnimatorForContentPage(_page);

			if (animator == null) {
				return;
			}
			// Left means pages move rightward: the incoming one enters from off-screen left and
			// the outgoing one leaves to the right. Right is the mirror image.
			if (_slideDirection == LeftOrRight.Left) {
				if (_slide_in) {
					animator.StartTween(VsUI.Singleton.V2_OFFSCREEN_LEFT, VsUI.Singleton.V2_CENTERED, 0.5f, null);
				}
				else {
					animator.StartTween(VsUI.Singleton.V2_CENTERED, VsUI.Singleton.V2_OFFSCREEN_RIGHT, 0.5f, null);
				}
				return;
			}
			// right direction slide
			if (_slide_in) {
				animator.StartTween(VsUI.Singleton.V2_OFFSCREEN_RIGHT, VsUI.Singleton.V2_CENTERED, 0.5f, null);
			}
			else {
				animator.StartTween(VsUI.Singleton.V2_CENTERED, VsUI.Singleton.V2_OFFSCREEN_LEFT, 0.5f, null);
			}
		}

		VsUI_Animator_Slide GetAnimatorForContentPage(VsContentPage _page) {
			switch (_page) {
				case VsContentPage.NewChallenges:
					return m_animator_newChallenges_slide;
				case VsContentPage.MyProgress:
					return m_animator_challengesInProgress_slide;
				case VsContentPage.PrizesWon:
					return m_animator_prizesWon_slide;
				case VsContentPage.Sweepstakes:
					return m_animator_mySweepstakes_slide;
			}
			// Reached only for a value outside the four pages; SlideContentPage then does nothing.
			return null;
		}

		/// <summary>
		/// Tweens from wherever the underscore is now, so a press during a running slide continues
		/// from the current spot instead of jumping.
		/// </summary>
		void SetUnderscorePosition(LeftOrRight value) {
			if (value == LeftOrRight.Left) {
				m_animator_underscore_slide.StartTween(m_rectTr_underscore.anchoredPosition, m_v2_underscore_left_position, F_DIM_DURATION, null);
			}
			else if (value == LeftOrRight.Right) {
				m_animator_underscore_slide.StartTween(m_rectTr_underscore.anchoredPosition, m_v2_underscore_right_position, F_DIM_DURATION, null);
			}
		}


		/// <summary>
		/// Swaps the cached active and inactive colors between the left and right pill buttons,
		/// their borders and their labels.
		/// </summary>
		void SetActiveSubTabButton(LeftOrRight value) {
			if (value == LeftOrRight.Left) {
				m_image_button_subtab_left.color = m_color_ActiveTabColor;
				m_image_subtab_left_border.color = m_color_ActiveTabBorderColor;
				m_image_button_subtab_right.color = m_color_InactiveTabColor;
				m_image_subtab_right_border.color = m_color_InactiveTabBorderColor;

				m_text_subtab_left.color = m_color_activeButton_text_color;
				m_text_subtab_right.color = m_color_inactiveButton_text_color;
			}
			else if (value == LeftOrRight.Right) {
				m_image_button_subtab_left.color = m_color_InactiveTabColor;
				m_image_subtab_left_border.color = m_color_InactiveTabBorderColor;
				m_image_button_subtab_right.color = m_color_ActiveTabColor;
				m_image_subtab_right_border.color = m_color_ActiveTabBorderColor;

				m_text_subtab_left.color = m_color_inactiveButton_text_color;
				m_text_subtab_right.color = m_color_activeButton_text_color;
			}
		}

		/// <summary>
		/// Keeps active only the target root and the previous root so the outgoing page is still
		/// visible while it slides away.
		/// </summary>
		void SetContentView(VsContentPage targetContentPage) {
			// turn on target scroll view root (leaving previous on, so that previously loaded elements animate nicer)
			// loop through roots

			for (int i = 0; i < m_a_go_scrollView_roots.Length; i++) {
				// Relies on the enum's numeric value lining up with the array order. Example:
				// going from PrizesWon (2) to NewChallenges (0) leaves roots 0 and 2 active and
				// turns 1 and 3 off.
				bool shouldShow = i == (int)targetContentPage;
				bool shouldShowPrevious = i == (int)m_previous_contentPage;

				bool finalShow = shouldShow || shouldShowPrevious;

				m_a_go_scrollView_roots[i].SetActive(finalShow);
			}
		}

		/// <summary>
		/// Starts the coroutine that fetches data for the page; the coroutine itself fills the list
		/// and sets the banner or empty message later.
		/// </summary>
		void LoadContentView(VsContentPage contentPage) {
			// Any header from an earlier load is cleared first; it is shown again only once the
			// new results justify it.
			HideHeader();
			// With no network the page gets the communications-off empty message and no request is
			// made; only the new-challenges page reports this to analytics.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				if (contentPage == VsContentPage.NewChallenges) {
					VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_NEW_CHALLENGES_LIST_NO_SERVICE);
				}
				SetEmptyResultsMessage(contentPage, VsContentResultsStatus.CommunicationsServicesOff);
				return;
			}
			switch (contentPage) {
				case VsContentPage.MyProgress:
					StartCoroutine(ILoadActiveChallenges());
					return;
				case VsContentPage.NewChallenges:
					StartCoroutine(ILoadAvailableChallenges());
					return;
				case VsContentPage.PrizesWon:
					// The two prize pages log a tap event on every load, which includes refreshes
					// triggered by Resume or EnterFrom.
					VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_MY_PRIZES_LIST_PRIZES_WON);
					StartCoroutine(ILoadPrizes());
					return;
				case VsContentPage.Sweepstakes:
					VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_MY_PRIZES_LIST_MY_SWEEPSTAKES);
					StartCoroutine(ILoadSweepstakes());
					return;
			}
		}

		/// <summary>
		/// Visibility filter passed to the first active-challenges load: it passes only a challenge
		/// whose state is "running" and whose isEligible is false.
		/// </summary>
		bool ItemVisibilityTest_ShowIneligibleChallenges(VsChallenge _challenge) {
			bool b_isChallengeRunning = _challenge.state == "running";
			bool b_challengeIneligible = _challenge.isEligible == false;

			return b_isChallengeRunning && b_challengeIneligible;
		}

		/// <summary>
		/// Only the two reasons handled here set a text; for any other reason the header shows
		/// whatever text it held before.
		/// </summary>
		void ShowHeader(VsHeaderDisplayReason _reason) {
			m_go_header.SetActive(true);
			if (_reason == VsHeaderDisplayReason.LocationServicesOff) {
				m_text_header.text = "Please allow Weltafen to access your location in your phone's settings to view all challenges available in your current location.";
			} else if (_reason == VsHeaderDisplayReason.OutOfGeofence) {
				m_text_header.text = "Contests and/or Sweepstakes are prohibited in your current location. Your progress will not be applied toward your active Challenges while you remain in this location.";
			}

			// Reads the header text's current height. Example: top offset -200 with a
			// 120-unit-high text gives -320, moving the item field's top edge 120 units down so
			// the banner does not cover the list.
			float f_HeaderSpace = m_f_top_of_scrollview_without_header - m_text_header.rectTransform.rect.height;
			m_rectTr_itemfield.offsetMax = new Vector2(m_rectTr_itemfield.offsetMax.x, f_HeaderSpace);
		}

		/// <summary>
		/// Restores the top offset captured in InitCustom so the list fills the space the header
		/// used.
		/// </summary>
		void HideHeader() {
			m_go_header.SetActive(false);

			float f_HeaderSpace = m_f_top_of_scrollview_without_header;
			m_rectTr_itemfield.offsetMax = new Vector2(m_rectTr_itemfield.offsetMax.x, f_HeaderSpace);
		}

		/// <summary>
		/// Requests page 0 of available challenges, waits for the callback, then loads the list and
		/// picks the banner or empty message.
		/// </summary>
		IEnumerator ILoadAvailableChallenges() {
			VsLogger.Log("ILoadAvailableChallenges " + Time.time);

			// Written inside the callback; true only when VsUI's critical-error handler reports
			// the failure as critical.
			bool b_encounteredCriticalError = false;

			bool b_continue = false;
			int n_pageId = 0;
			// The callback only logs and raises flags; all UI work waits until the coroutine
			// resumes on the main loop.
			VersusManager.Singleton.GetAvailableChallenges((n_pageId), (NetRequestStatus netStatus) => {
				if (!netStatus.HasError) {
					VsLogger.Log("[Challenges received] " + Time.time);
				} else {
					VsLogger.Log("[Error requesting challenges] " + netStatus + " " + Time.time);
					b_encounteredCriticalError = VsUI.Singleton.HandleCriticalAPIErrors(netStatus);
				}
				b_continue = true;
			});
			// WaitUntil checks the flag once per frame, so the coroutine resumes within one frame
			// after the callback fires, on success and on error alike.
			yield return new WaitUntil(() => b_continue);

			// On a critical error the list is left as it was and no empty-list message is set. A
			// non-critical error still goes on to load whatever VersusManager holds.
			if (b_encounteredCriticalError) {
				yield break;
			}
			// Items are read from VersusManager's shared collection filled by the request above,
			// not from the callback.
			m_newChallenges.LoadItems(VersusManager.Singleton.AvailableChallenges, n_pageId, true, null);

			if (VersusManager.Singleton.HasAllowedLocationPermission == false) {
				VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_NEW_CHALLENGES_LIST_LOCATION_OFF);
			}
			ShowHeaderOrFullscreenErrorMessages(VsContentPage.NewChallenges);
			// Yields one more frame before the coroutine ends.
			yield return 0;
		}

		/// <summary>
		/// Runs two requests in a row: active challenges first, then history challenges, and both
		/// load into the same in-progress list.
		/// </summary>
		IEnumerator ILoadActiveChallenges() {
			// Hides the current items before loading so entries from an earlier load are not shown
			// while the requests are pending.
			m_challengesInProgress.HideAll();

			bool b_encounteredCriticalError = false;

			VsLogger.Log("ILoadActiveChallenges " + Time.time);

			bool b_continue = false;
			int n_pageId = 0;
			VersusManager.Singleton.GetActiveChallenges((n_pageId), (NetRequestStatus netStatus) => {
				if (!netStatus.HasError) {
					VsLogger.Log("[Challenges received] " + Time.time);
				} else {
					VsLogger.Log("[Error requesting challenges] " + netStatus + " " + Time.time);
					b_encounteredCriticalError = VsUI.Singleton.HandleCriticalAPIErrors(netStatus);
				}
				b_continue = true;
			});
			yield return new WaitUntil(() => b_continue);

			if (b_encounteredCriticalError) {
				yield break;
			}
			// First pass uses the filter that passes only running challenges the user is not
			// eligible for; the second pass loads the same data with no filter.
			m_challengesInProgress.LoadItems(VersusManager.Singleton.ActiveChallenges, n_pageId, false, ItemVisibilityTest_ShowIneligibleChallenges);
			m_challengesInProgress.LoadItems(VersusManager.Singleton.ActiveChallenges, n_pageId, false, null);

			VsLogger.Log("ILoadHistoryChallenges " + Time.time);

			// The flag and page id are reset so the second WaitUntil waits for the history
			// callback and not the earlier one.
			b_continue = false;
			n_pageId = 0;
			VersusManager.Singleton.GetHistoryChallenges((n_pageId), (NetRequestStatus netStatus) => {
				if (!netStatus.HasError) {
					VsLogger.Log("[Challenges received] " + Time.time);
				} else {
					VsLogger.Log("[Error requesting challenges] " + netStatus + " " + Time.time);
					b_encounteredCriticalError = VsUI.Singleton.HandleCriticalAPIErrors(netStatus);
				}
				b_continue = true;
			});
			yield return new WaitUntil(() => b_continue);

			if (b_encounteredCriticalError) {
				yield break;
			}
			// History items are appended with page 0 after the active ones, and the
			// empty-or-banner check then counts both together.
			m_challengesInProgress.LoadItems(VersusManager.Singleton.HistoryChallenges, 0, false, null);
			ShowHeaderOrFullscreenErrorMessages(VsContentPage.MyProgress);
			// Refreshed after both loads so the sub-tab count reflects the active challenges just
			// fetched.
			RefreshMyProgressTabLabel();
			yield return 0;
		}

		/// <summary>
		/// Fills both prize lists from one request, so switching to the sweepstakes sub-tab shows
		/// data already loaded.
		/// </summary>
		IEnumerator ILoadPrizes() {
			VsLogger.Log("ILoadPrizes " + Time.time);

			bool b_encounteredCriticalError = false;

			bool b_continue = false;
			int n_pageId = 0;
			VersusManager.Singleton.GetPrizes((n_pageId), (NetRequestStatus netStatus) => {
				if (!netStatus.HasError) {
					VsLogger.Log("[Prizes received] " + Time.time);
				} else {
					VsLogger.Log("[Error requesting prizes] " + netStatus + " " + Time.time);
					b_encounteredCriticalError = VsUI.Singleton.HandleCriticalAPIErrors(netStatus);
				}
				b_continue = true;
			});
			yield return new WaitUntil(() => b_continue);

			if (b_encounteredCriticalError) {
				yield break;
			}
			// Both lists get the same Prizes data; each scroll view picks what it shows.
			m_prizesWon.LoadItems(VersusManager.Singleton.Prizes, n_pageId, true, null);
			m_mySweepstakes.LoadItems(VersusManager.Singleton.Prizes, n_pageId, true, null);
			ShowHeaderOrFullscreenErrorMessages(VsContentPage.PrizesWon);

			yield return 0;
		}

		/// <summary>
		/// Same request and loads as ILoadPrizes; only the page passed to the empty-message check
		/// differs.
		/// </summary>
		IEnumerator ILoadSweepstakes() {
			VsLogger.Log("ILoadSweepstakes " + UnityEngine.Time.time);

			bool b_encounteredCriticalError = false;

			bool b_continue = false;
			int n_pageId = 0;
			VersusManager.Singleton.GetPrizes((n_pageId), (NetRequestStatus netStatus) => {
				if (!netStatus.HasError) {
					VsLogger.Log("[Prizes received] " + Time.time);
				}
				else {
					VsLogger.Log("[Error requesting prizes] " + netStatus + " " + Time.time);
					b_encounteredCriticalError = VsUI.Singleton.HandleCriticalAPIErrors(netStatus);
				}
				b_continue = true;
			});
			yield return new WaitUntil(() => b_continue);

			if (b_encounteredCriticalError) {
				yield break;
			}
			m_prizesWon.LoadItems(VersusManager.Singleton.Prizes, n_pageId, true, null);
			m_mySweepstakes.LoadItems(VersusManager.Singleton.Prizes, n_pageId, true, null);
			ShowHeaderOrFullscreenErrorMessages(VsContentPage.Sweepstakes);

			yield return 0;
		}

		/// <summary>
		/// Decides between the location banner, the "not empty" state and a page-specific empty
		/// message, based on how many items are visible after loading.
		/// </summary>
		void ShowHeaderOrFullscreenErrorMessages(VsContentPage _contentPage) {
			int n_count = GetVisibleItemsOnContentPage(_contentPage);
			// Location permission only matters on the two challenge pages; prize pages skip
			// straight to the item count.
			if (_contentPage == VsContentPage.NewChallenges || _contentPage == VsContentPage.MyProgress) {
				if (VersusManager.Singleton.HasAllowedLocationPermission == false) {
					// With items present the list stays visible under a banner; with none the page
					// shows the full location-off message.
					if (n_count > 0) {
						ShowHeader(VsHeaderDisplayReason.LocationServicesOff);
					}
					else {
						SetEmptyResultsMessage(_contentPage, VsContentResultsStatus.LocationServicesOff);
					}
					// Returning here means the empty-list message is not reset to NotEmpty on this
					// path.
					return;
				}
			}
			// Any visible item clears the empty-list message for the page.
			if (n_count > 0) {
				SetEmptyResultsMessage(_contentPage, VsContentResultsStatus.NotEmpty);
				return;
			}
			// Example: zero visible sweepstakes gives NoSweepstakes.
			SetEmptyResultsMessage(_contentPage, GetEmptyListMessageForContentPage(_contentPage));
		}

		/// <summary>
		/// Counts only visible items, so entries hidden by a filter count as empty.
		/// </summary>
		int GetVisibleItemsOnContentPage(VsContentPage _contentPage) {
			if (_contentPage == VsContentPage.NewChallenges) {
				return m_newChallenges.VisibleItemCount;
			}
			if (_contentPage == VsContentPage.MyProgress) {
				return m_challengesInProgress.VisibleItemCount;
			}
			if (_contentPage == VsContentPage.PrizesWon) {
				return m_prizesWon.VisibleItemCount;
			}
			if (_contentPage == VsContentPage.Sweepstakes) {
				return m_mySweepstakes.VisibleItemCount;
			}
			// Fallback for a value outside the four pages.
			return 0;
		}

		/// <summary>
		/// Maps each page to its own empty-list status.
		/// </summary>
		VsContentResultsStatus GetEmptyListMessageForContentPage(VsContentPage _contentPage) {
			if (_contentPage == VsContentPage.NewChallenges) {
				return VsContentResultsStatus.NoAvailableChallenges;
			}
			if (_contentPage == VsContentPage.MyProgress) {
				return VsContentResultsStatus.NoActiveChallenges;
			}
			if (_contentPage == VsContentPage.PrizesWon) {
				return VsContentResultsStatus.NoPrizes;
			}
			if (_contentPage == VsContentPage.Sweepstakes) {
				return VsContentResultsStatus.NoSweepstakes;
			}
			// Fallback for a value outside the four pages; none of the callers in this class pass
			// one.
			return VsContentResultsStatus.NoActiveChallenges;
		}

		#region UI HELPERS

		#region BUTTON LISTENERS
		/// <summary>
		/// Closes the whole screen rather than going back a page.
		/// </summary>
		public void Button_Home() {
			VsUI.Singleton.CloseWeltafen();
		}

		/// <summary>
		/// The event is queued and then flushed right away, before the page change is queued.
		/// </summary>
		public void Button_MyAccount() {
			VsAnalyticsManager.Singleton.TrackSDKEvent(VsAnalyticsEvent.TAP_MY_ACCOUNT);
			VsAnalyticsManager.Singleton.FlushEventQueue();

			// Leaving for AccountSettings goes through ExitTo, which dims this page instead of
			// hiding it.
			VsUI.Singleton.QueuePage(VsUIPage.AccountSettings, true);
		}

		/// <summary>
		/// On the Challenges tab only the left label is set here; the right label comes from
		/// RefreshMyProgressTabLabel so it can include the active count.
		/// </summary>
		void RefreshTabLabels() {
			if (m_currentContentTab == VsContentTab.Challenges) {
				m_text_subtab_left.text = "New";
				RefreshMyProgressTabLabel();
			}

			if (m_currentContentTab == VsContentTab.Prizes) {
				m_text_subtab_left.text = "Prizes Won";
				m_text_subtab_right.text = "My Sweepstakes";
			}
		}

		/// <summary>
		/// Pressing the tab that is already selected returns early and leaves the direction and
		/// refresh flag untouched.
		/// </summary>
		public void Button_MyPrizes() {
			if (m_currentContentTab == VsContentTab.Prizes) {
				return;
			}
			m_currentContentTab = VsContentTab.Prizes;
			m_b_shouldRefreshContentView = true;
			RefreshTabLabels();

			// Right because the Prizes tab sits on the right; RefreshContentView uses this for the
			// slide direction.
			m_lr_lastDirectionPressed = LeftOrRight.Right;
		}

		/// <summary>
		/// Mirror of Button_MyPrizes for the left-hand Challenges tab.
		/// </summary>
		public void Button_Challenges() {
			if (m_currentContentTab == VsContentTab.Challenges) {
				return;
			}
			m_currentContentTab = VsContentTab.Challenges;
			m_b_shouldRefreshContentView = true;
			RefreshTabLabels();

			m_lr_lastDirectionPressed = LeftOrRight.Left;
		}

		/// <summary>
		/// Writes the sub-tab of whichever top tab is current, so callers must set the top tab
		/// first, as EnterFrom and SetContentViewInstant do.
		/// </summary>
		public void Button_SubTab_Left() {
			if (LeftSubTabIsSelected == true) {
				return;
			}
			// new challenges
			if (m_currentContentTab == VsContentTab.Challenges) {
				m_currentChallengeTab = VsChallengeTab.NewChallenges;
			}
			// prizes won
			else if (m_currentContentTab == VsContentTab.Prizes) {
				m_currentPrizesTab = VsPrizesTab.PrizesWon;
			}
			// The refresh itself happens on the next CustomFixedUpdate.
			m_b_shouldRefreshContentView = true;

			m_lr_lastDirectionPressed = LeftOrRight.Left;
		}

		/// <summary>
		/// The analytics event fires only when switching to the My Progress sub-tab, not for
		/// sweepstakes.
		/// </summary>
		public void Button_SubTab_Right() {
			if (RightSubTabIsSelected == true) {
				return;
			}
			// my progress
			if (m_currentContentTab == VsContentTab.Challenges) {
				m_currentChallengeTab = VsChallengeTab.MyProgress;
				VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_MY_PROGRESS_CARD);
			}
			else if (m_currentContentTab == VsContentTab.Prizes) {
				m_currentPrizesTab = VsPrizesTab.Sweepstakes;
			}
			// As on the left, the refresh waits for the next CustomFixedUpdate.
			m_b_shouldRefreshContentView = true;

			m_lr_lastDirectionPressed = LeftOrRight.Right;
		}

		/// <summary>
		/// Reads the remembered sub-tab of the current top tab; any top tab other than Challenges
		/// is treated as Prizes.
		/// </summary>
		bool LeftSubTabIsSelected {
			get {
				if (m_currentContentTab == VsContentTab.Challenges) {
					return m_currentChallengeTab == VsChallengeTab.NewChallenges;
				}
				return m_currentPrizesTab == VsPrizesTab.PrizesWon;
			}
		}

		// symmetric inverse for readability
		bool RightSubTabIsSelected {
			// Exactly one sub-tab is selected at any time, so the right one is the negation of the
			// left.
			get {
				return !LeftSubTabIsSelected;
			}
		}

		/// <summary>
		/// Reads the loaded count of active challenges. Example: 3 gives "My Progress (3)"; 0 gives
		/// plain "My Progress".
		/// </summary>
		public void RefreshMyProgressTabLabel() {
			int n_activeChallengesCount = VersusManager.Singleton.ActiveChallenges.LoadedChallengeCount;

			if (n_activeChallengesCount > 0) {
				m_text_subtab_right.text = "My Progress (" + n_activeChallengesCount + ")";
			} else {
				m_text_subtab_right.text = "My Progress";
			}
		}
		#endregion

		/// <summary>
		/// The label is refreshed before the base class shows the page, so the count shown is
		/// current.
		/// </summary>
		public override void Show() {
			RefreshMyProgressTabLabel();

			base.Show();
		}

		/// <summary>
		/// Requests a refresh, shows the page, then for pages that return to this one, selects the
		/// matching tab and sub-tab and fades out the dim set by ExitTo.
		/// </summary>
		public void EnterFrom(VsUIPage from) {
			SetUnseenPrizeCountBadge();
			
			
			// Set before the branches, so even when the tab handlers return early because the tab
			// is already chosen, the content still reloads.
			m_b_shouldRefreshContentView = true;
			// show contents
			Show();

			// if a pop up on top of it closed
			if (from == VsUIPage.ChallengeDetails) {
				FadeOutDim(F_DIM_DURATION);
				// Top tab first, then sub-tab, since the sub-tab handlers branch on the current
				// top tab.
				Button_Challenges();
				Button_SubTab_Left();
			}
			else if (from == VsUIPage.ChallengeInProgressDetails) {
				FadeOutDim(F_DIM_DURATION);
				Button_Challenges();
				Button_SubTab_Right();
			}
			else if (from == VsUIPage.PrizeDetailsAction) {
				FadeOutDim(F_DIM_DURATION);
				Button_MyPrizes();
				Button_SubTab_Left();
			}
			else if (from == VsUIPage.SweepstakeDetails) {
				FadeOutDim(F_DIM_DURATION);
				Button_MyPrizes();
				Button_SubTab_Right();
			}
			else if (from == VsUIPage.AccountSettings) {
				FadeOutDim(F_DIM_DURATION);
			}
			else if (from == VsUIPage.ChallengeWon) {
				FadeOutDim(F_DIM_DURATION);
			}
			else if (from == VsUIPage.ExplanationOfLocationPermission) {
				// The new-challenges list is reset before it is selected, so it reloads from
				// scratch.
				SetDirty(VsContentLoadingCategory.AvailableChallenges);
				FadeOutDim(F_DIM_DURATION);
				Button_Challenges();
				Button_SubTab_Left();
			}
			else {
				FadeOutDim(F_DIM_DURATION);
			}
			// Runs last so the labels match whatever tab the branches above selected.
			RefreshTabLabels();
		}
		
		/// <summary>
		/// The badge counts prizes not yet viewed through their details page. Example: 150 shows
		/// "99+" on the large sprite, 7 shows "7" on the small sprite, and 0 hides the badge and
		/// clears its text.
		/// </summary>
		private void SetUnseenPrizeCountBadge()
		{
			int n_unseenPrizes = VersusManager.Singleton.GetCountOfUnviewedPrizes(VsMeansOfViewingPrize.DetailsPage);

			if (n_unseenPrizes > 0)
			{
				m_image_UnseenPrizeCountBackground.gameObject.SetActive(true);
				if (n_unseenPrizes > 99)
				{
					m_image_UnseenPrizeCountBackground.sprite = UnseenPrizeBackgroundSpriteLarge;
					m_text_UnseenPrizeCount.text = "99+";
				}
				else
				{
					m_image_UnseenPrizeCountBackground.sprite = UnseenPrizeBackgroundSpriteSmall;
					m_text_UnseenPrizeCount.text = n_unseenPrizes.ToString();
				}
			}
			else
			{
				m_text_UnseenPrizeCount.text = string.Empty;
				m_image_UnseenPrizeCountBackground.gameObject.SetActive(false);
			}
		}

		void FadeInDim(float f_duration = F_DIM_DURATION) {
			// Always starts from alpha 0 and ends at F_DIM_AMOUNT (0.5), whatever the current
			// alpha.
			m_animator_fade_dim.StartTween(0f, F_DIM_AMOUNT, f_duration);
			// Steps the animator once right away, since the regular tick does not step animators
			// while M_B_ANIMATIONS_ON is false.
			m_animator_fade_dim.CustomFixedUpdate();
		}

		/// <summary>
		/// Mirror of FadeInDim, from 0.5 back to 0, also stepped once immediately.
		/// </summary>
		void FadeOutDim(float f_duration = F_DIM_DURATION) {
			m_animator_fade_dim.StartTween(F_DIM_AMOUNT, 0f, f_duration);
			m_animator_fade_dim.CustomFixedUpdate();
		}

		// called when we exit to another page -- dims for pop ups on top, hides otherwise
		public void ExitTo(VsUIPage to) {
			// These pages open on top, so this page stays visible under a dim; they are also the
			// pages EnterFrom handles when coming back.
			if (to == VsUIPage.TurnOnLocationPopUp || 
				to == VsUIPage.AccountSettings || 
				to == VsUIPage.ChallengeDetails || 
				to == VsUIPage.ChallengeInProgressDetails || 
				to == VsUIPage.PrizeDetailsAction || 
				to == VsUIPage.SweepstakeDetails) {
				FadeInDim(F_DIM_DURATION);
			}
			else if (to == VsUIPage.ChallengeWon) {
				// Zero duration gives an immediate dim for the challenge-won page.
				FadeInDim(0);
			}
			else {
				// Any other destination hides this page entirely.
				Hide();
			}
		}

		#endregion // UI HELPERS

		/// <summary>
		/// Steps animators only when animations are enabled, then consumes the pending refresh
		/// request.
		/// </summary>
		public override void CustomFixedUpdate() {
			#region ANIMATIONS

			if (M_B_ANIMATIONS_ON) {
				m_animator_fade_dim.CustomFixedUpdate();
				m_animator_underscore_slide.CustomFixedUpdate();

				m_animator_newChallenges_slide.CustomFixedUpdate();
				m_animator_challengesInProgress_slide.CustomFixedUpdate();
				m_animator_prizesWon_slide.CustomFixedUpdate();
				m_animator_mySweepstakes_slide.CustomFixedUpdate();
			}

			#endregion

			#region CHECK TO REFRESH

			// The flag is cleared after the refresh, so a handler fired during RefreshContentView
			// would be cleared with it and not cause a second refresh.
			if (m_b_shouldRefreshContentView) {
				RefreshContentView();
				m_b_shouldRefreshContentView = false;

				// With animations off, each tween is ended right after it starts, so the
				// underscore, the pages and the dim jump to their end states in the same tick.
				if (!M_B_ANIMATIONS_ON) {
					m_animator_fade_dim.EndTween();
					m_animator_underscore_slide.EndTween();
					m_animator_newChallenges_slide.EndTween();
					m_animator_challengesInProgress_slide.EndTween();
					m_animator_prizesWon_slide.EndTween();
					m_animator_mySweepstakes_slide.EndTween();
				}
			}

			#endregion
		}

		/// <summary>
		/// Only sets the tab state through the button handlers; the page is loaded and shown on the
		/// next CustomFixedUpdate.
		/// </summary>
		public void SetContentViewInstant(VsContentPage _vsContentPage) {
			switch (_vsContentPage) {
				case VsContentPage.MyProgress:
					Button_Challenges();
					Button_SubTab_Right();
					break;

				case VsContentPage.NewChallenges:
					Button_Challenges();
					Button_SubTab_Left();
					break;

				case VsContentPage.PrizesWon:
					Button_MyPrizes();
					Button_SubTab_Left();
					break;

				case VsContentPage.Sweepstakes:
					Button_MyPrizes();
					Button_SubTab_Right();
					break;
			}
		}

		/// <summary>
		/// Routes the status to the empty-list message of the given page; an unknown page changes
		/// nothing.
		/// </summary>
		void SetEmptyResultsMessage(VsContentPage _contentPage, VsContentResultsStatus _contentResultsStatus) {
			switch (_contentPage) {
				case VsContentPage.NewChallenges:
					m_newChallenges_emptyListMessage.Set(_contentResultsStatus);
					break;

				case VsContentPage.MyProgress:
					m_challengesInProgress_emptyListMessage.Set(_contentResultsStatus);
					break;

				case VsContentPage.PrizesWon:
					m_prizesWon_emptyListMessage.Set(_contentResultsStatus);
					break;

				case VsContentPage.Sweepstakes:
					m_mySweepstakes_emptyListMessage.Set(_contentResultsStatus);
					break;
			}
		}

		public override void Resume() {
			base.Resume();
			// Set after base.Resume so the content reloads on the next tick after returning to
			// this page.
			m_b_shouldRefreshContentView = true;
		}

		#region IStyleableVsUI

		/// <summary>
		/// These styling getters look each child up by name on every access instead of using the
		/// cached fields, and return whatever GetChildComponent finds for that name.
		/// </summary>
		public Image NavigationPanel
		{
			get { return GetChildComponent<Image>("Image_Top_Bar"); }
		}
		public Image NavigationFill
		{
			get { return GetChildComponent<Image>("Image_NavigationFill"); }
		}
		public Image TabBarImage
		{
			get { return GetChildComponent<Image>("Image_Tab_Bar"); }
		}
		public Image TabUnderScoreImage
		{
			get { return GetChildComponent<Image>("Image_Tab_Underscore"); }
		}
		public Image PillTabBackground
		{
			get { return GetChildComponent<Image>("Image_SubTab_Bar"); }
		}
		public Image PillTabFill
		{
			get { return GetChildComponent<Image>("Image_SubTab_Fill"); }
		}
		public Image PillTabLeftFill
		{
			get { return GetChildComponent<Image>("Button_SubTab_Left"); }
		}
		public Image PillTabRightFill
		{
			get { return GetChildComponent<Image>("Button_SubTab_Right"); }
		}
		public Image PillTabLeftBorder
		{
			get { return GetChildComponent<Image>("Image_SubTab_Left_Border"); }
		}
		public Image PillTabRightBorder
		{
			get { return GetChildComponent<Image>("Image_SubTab_Right_Border"); }
		}
		public Image Background
		{
			get { return GetChildComponent<Image>("Image_Item_Field"); }
		}
		public Image UnseenPrizeCountBackground
		{
			get { return GetChildComponent<Image>("Image_UnseenPrizeCountBackground"); }
		}
		public TextMeshProUGUI LeftTabText
		{
			get { return GetChildComponent<TextMeshProUGUI>("Text_TabLeft"); }
		}
		public TextMeshProUGUI RightTabText
		{
			get { return GetChildComponent<TextMeshProUGUI>("Text_TabRight"); }
		}
		public TextMeshProUGUI LeftPillTabText
		{ 
			get { return GetChildComponent<TextMeshProUGUI>("Text_PillTabLeft"); }
		}
		public TextMeshProUGUI RightPillTabText
		{
			get { return GetChildComponent<TextMeshProUGUI>("Text_PillTabRight"); }
		}
		public TextMeshProUGUI UnseenPrizeCountText
		{
			get { return GetChildComponent<TextMeshProUGUI>("Text_UnseenPrizeCount"); }
		}
		/// <summary>
		/// Collects every empty-list title on the page, one per content page, so all four can be
		/// styled together.
		/// </summary>
		public List<TextMeshProUGUI> TitleTexts
		{
			get { return GetAllChildComponents<TextMeshProUGUI>("Text_EmptyListTitle", true); }
		}
		public List<TextMeshProUGUI> DescriptionTexts
		{
			get { return GetAllChildComponents<TextMeshProUGUI>("Text_EmptyListDescription", true); }
		}
		public Button NavigationBackButton
		{
			get { return GetChildComponent<Button>("Button_Home"); }
		}
		public TextMeshProUGUI NavigationBackButtonText
		{
			// The label is found anywhere under the button, not only among its direct children.
			get { Transform tr = GetChildComponent<Transform>("Button_Home"); return tr.GetComponentInChildren<TextMeshProUGUI>(); }
		}
		public Button AccountButton
		{
			get { return GetChildComponent<Button>("Button_MyAccount"); }
		}
		public TextMeshProUGUI AccountButtonText
		{
			get { Transform tr = GetChildComponent<Transform>("Button_MyAccount"); return tr.GetComponentInChildren<TextMeshProUGUI>(); }
		}
		public TextMeshProUGUI HeaderText
		{
			get { return GetChildComponent<TextMeshProUGUI>("Text_Header"); }
		}

		#endregion
	}
}
