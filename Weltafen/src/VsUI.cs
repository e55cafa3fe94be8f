/*
 * Runs a persistent UI layer in which one surviving instance owns a page manager, a queue of
 * page-transition requests and a set of prebuilt error-message layouts. Callers request pages
 * through QueuePage, and FixedUpdate applies the queued requests in order, so transitions happen
 * at one fixed point per physics step rather than during input handling. OpenWeltafen runs the
 * entry checks (network, application id, region, SDK version, sign-in) and picks the first page.
 * The challenge and prize callbacks mark cached content dirty and queue result pages. Init has to
 * run after Awake and before any queueing, because it creates the queue, the page manager and the
 * layouts that the other methods use. Typed page properties find page components lazily among the
 * children, and the remaining helpers classify the screen by its aspect ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Weltafen;

namespace Weltafen
{
    /// <summary>
    /// Lives on a root object that is kept across scene loads. Its state is reached through the
    /// static Singleton, and most methods also call into other singletons such as VersusManager and
    /// VsAnalyticsManager.
    /// </summary>
    public class VsUI : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake. Later instances destroy their own root object
        /// instead of replacing this one.
        /// </summary>
        private static VsUI m_singleton;
        public static VsUI Singleton { get { return m_singleton; } }
        /// <summary>
        /// Forwards to the page manager, which exists only after Init; reading it earlier throws a
        /// NullReferenceException.
        /// </summary>
        public VsUIPage CurrentPage { get { return m_pageManager.CurrentPage; } }

        /// <summary>
        /// Filled lazily by PageVerification from the child components, inactive ones included. It
        /// stays null until a page property is first read.
        /// </summary>
        private List<VsUIPage_Base> m_Pages = null;
        /// <summary>
        /// Created in Init from this object's transform. GetPage checks it for null, but most other
        /// members assume Init has already run.
        /// </summary>
        private VsUIPageManager m_pageManager;
        /// <summary>
        /// Cache of 101 strings in which index n holds n followed by a percent sign, so UI updates
        /// reuse these strings instead of building new ones.
        /// </summary>
        private string[] m_a_str_percentages;
        public string TempEmailBuffer;

        /// <summary>
        /// Horizontal slide positions, filled in Init from the screen width at that moment. With a
        /// 1080-pixel-wide screen they are (0,0), (-1080,0) and (1080,0).
        /// </summary>
        public Vector2 V2_CENTERED;
        public Vector2 V2_OFFSCREEN_LEFT;
        public Vector2 V2_OFFSCREEN_RIGHT;

        /// <summary>
        /// Prebuilt layouts for the GenericMessage page, created in Init. All six have a single
        /// button that ends the local session and closes.
        /// </summary>
        public GenericPageLayout GPL_InvalidApplicationId;
        public GenericPageLayout GPL_InvalidRegion;
        public GenericPageLayout GPL_InvalidSDKVersion;
        public GenericPageLayout GPL_NoNetworkConnection;
        public GenericPageLayout GPL_UnsupportedError;
        public GenericPageLayout GPL_TimeOut;

        /// <summary>
        /// FIFO of page requests. QueuePage adds to it and FixedUpdate drains it fully, so requests
        /// made during input handling take effect together at the next fixed step.
        /// </summary>
        private Queue<VsUIPageTransitionRequest> m_queue_pageTransitionRequests;
        /// <summary>
        /// Looked up and re-initialised on every SetPage call. It is null until the first
        /// transition is applied, and SetDebugText relies on it being set.
        /// </summary>
        private VsDebugOutput _debugOutput;

        /// <summary>
        /// Unity calls this before Init. The first instance claims the singleton slot and keeps its
        /// whole root hierarchy alive across scene loads.
        /// </summary>
        private void Awake()
        {
            // Ensure there is only ever a single VsUI object in the scene
            if (m_singleton == null)
            {
                m_singleton = this;
                DontDestroyOnLoad(transform.root.gameObject);
            }
            else if (m_singleton != this)
            {
                VsLogger.Log("[VsUI] Multiple VsUI instances detected! Destroying duplicates.");
                // Destroys the root object, not just this component, so none of the duplicate's
                // hierarchy remains.
                Destroy(transform.root.gameObject);
            }
        }

        /// <summary>
        /// One-time setup that needs the analytics, loading-spinner and callback-manager singletons
        /// to exist already. It creates the queue and page manager that QueuePage, GetPage and
        /// FixedUpdate depend on.
        /// </summary>
        public void Init()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.APP_LAUNCH);
            // The index range is 0 to 100 inclusive, which is why the array has 101 slots; for
            // example, GetPercentageString(42) returns 42%.
            m_a_str_percentages = new string[101];
            for (int i = 0; i <= 100; i++)
            {
                m_a_str_percentages[i] = i.ToString() + "%";
            }

            Transform trans_master = gameObject.GetComponent<Transform>();

            m_queue_pageTransitionRequests = new Queue<VsUIPageTransitionRequest>();
            m_pageManager = new VsUIPageManager(trans_master);
            // Starts with every page closed, so nothing is visible until a page is queued.
            m_pageManager.CloseAll();
            VsLoadingSpinner.Singleton.Init();


            // Registers only the two list-level challenge events; the single-challenge callbacks
            // further down are not registered here.
            VsCallbackManager.Singleton.SetWonChallengesCallback(WonChallenges);
            VsCallbackManager.Singleton.SetUpdatedChallengesCallback(UpdatedChallenges);

            V2_CENTERED = Vector2.zero;
            // Offsets only on x, by one full screen width; y stays 0.
            V2_OFFSCREEN_LEFT = V2_CENTERED - new Vector2(Screen.width, 0);
            V2_OFFSCREEN_RIGHT = V2_CENTERED + new Vector2(Screen.width, 0);

            GPL_InvalidApplicationId = new GenericPageLayout();
            GPL_InvalidApplicationId.Title = "Weltafen Unavailable";
            GPL_InvalidApplicationId.Explanation = "Weltafen is currently unavailable.\nPlease contact support at help.example/contact-us.";
            GPL_InvalidApplicationId.IncludeButtonA = true;
            GPL_InvalidApplicationId.ButtonAText = "OK";
            // The delegate is bound through Singleton, so it targets the surviving instance; this
            // assumes Awake has already set it.
            GPL_InvalidApplicationId.OnButtonA = Singleton.EndLocalSessionAndClose;


            GPL_InvalidRegion = new GenericPageLayout();
            GPL_InvalidRegion.Title = "Unsupported Location";
            GPL_InvalidRegion.Explanation = "Weltafen is currently only provided in the United States and Canada.\nAll your data is saved and you will be able to play in Weltafen mode again once you return to the U.S. or Canada.";
            GPL_InvalidRegion.IncludeButtonA = true;
            GPL_InvalidRegion.ButtonAText = "Continue";
            GPL_InvalidRegion.OnButtonA = Singleton.EndLocalSessionAndClose;

            // Used only by OpenWeltafen; GetLayoutForErrorCode never returns it.
            GPL_InvalidSDKVersion = new GenericPageLayout();
            GPL_InvalidSDKVersion.Title = "Update Required";
            GPL_InvalidSDKVersion.Explanation = "We are sorry, this Weltafen version included in this app is no longer supported.\nPlease upgrade to the latest version of the app to continue using Weltafen.\nIf you continue to have issues please contact us at help.example/contact-us";
            GPL_InvalidSDKVersion.IncludeButtonA = true;
            GPL_InvalidSDKVersion.ButtonAText = "Continue";
            GPL_InvalidSDKVersion.OnButtonA = Singleton.EndLocalSessionAndClose;

            // Fallback layout that GetLayoutForErrorCode returns for any code other than invalid
            // region or invalid application id.
            GPL_UnsupportedError = new GenericPageLayout();
            GPL_UnsupportedError.Title = "Unsupported Error";
            GPL_UnsupportedError.Explanation = "An unsupported error type has been passed in.";
            GPL_UnsupportedError.IncludeButtonA = true;
            GPL_UnsupportedError.ButtonAText = "Continue";
            GPL_UnsupportedError.OnButtonA = Singleton.EndLocalSessionAndClose;

            // OpenWeltafen shows this before any other check when the device reports no internet
            // reachability.
            GPL_NoNetworkConnection = new GenericPageLayout();
            GPL_NoNetworkConnection.Title = "No Network Connection";
            GPL_NoNetworkConnection.Explanation = "Please make sure your device has an internet connection before using Weltafen.";
            GPL_NoNetworkConnection.IncludeButtonA = true;
            GPL_NoNetworkConnection.ButtonAText = "Continue";
            GPL_NoNetworkConnection.OnButtonA = Singleton.EndLocalSessionAndClose;

            // HandleCriticalAPIErrors uses this when a request's error message equals the endpoint
            // timeout text.
            GPL_TimeOut = new GenericPageLayout();
            GPL_TimeOut.Title = "Server Has Timed Out";
            GPL_TimeOut.Explanation = "We're sorry, but the server is taking longer than expected to respond.\nPlease try again or close Weltafen.";
            GPL_TimeOut.IncludeButtonA = true;
            GPL_TimeOut.ButtonAText = "Close";
            GPL_TimeOut.OnButtonA = Singleton.EndLocalSessionAndClose;
        }

        /// <summary>
        /// Refreshes only the challenges page and the spinner. The queue, page manager, cached page
        /// list and layouts from Init are kept.
        /// </summary>
        public void Reinit()
        {
            ChallengesAndPrizes.Reinit();
            VsLoadingSpinner.Singleton.Init();
        }

        /// <summary>
        /// Applies one request. It is reached only through DequeuePage, so page changes happen from
        /// FixedUpdate.
        /// </summary>
        private void SetPage(VsUIPage targetPage, bool b_hide_other_pages = true)
        {
            // transform.Find with a plain name searches direct children only, so DebugOutput has
            // to be an immediate child of this object.
            Transform trans_debugOutput = transform.Find("DebugOutput");
            _debugOutput = trans_debugOutput.GetComponent<VsDebugOutput>();
            _debugOutput.Init();

            m_pageManager.SetPage(targetPage, b_hide_other_pages);
        }

        /// <summary>
        /// Maps a server code to a prebuilt layout. For example, AUTHENTICATION_FAILED, like any
        /// other unlisted code, yields the unsupported-error layout.
        /// </summary>
        public GenericPageLayout GetLayoutForErrorCode(VsServerErrorCode _errorCode)
        {
            if (_errorCode == VsServerErrorCode.INVALID_REGION)
            {
                return GPL_InvalidRegion;
            }
            else if (_errorCode == VsServerErrorCode.INVALID_APPLICATION_ID)
            {
                return GPL_InvalidApplicationId;
            }
            else
            {
                return GPL_UnsupportedError;
            }
        }

        /// <summary>
        /// Clears the matching cached list in VersusManager, then always forwards the category to
        /// the challenges page. Categories without a case only reach the page.
        /// </summary>
        public void SetDirty(VsContentLoadingCategory _contentLoadingCategory)
        {
            switch (_contentLoadingCategory)
            {
                case VsContentLoadingCategory.ActiveChallenges:
                    VersusManager.Singleton.ResetChallengesActive();
                    break;
                case VsContentLoadingCategory.AvailableChallenges:
                    VersusManager.Singleton.ResetChallengesAvailable();
                    break;
                case VsContentLoadingCategory.Prizes:
                    VersusManager.Singleton.ResetPrizeList();
                    break;
                default:
                    // No action taken on other options.
                    break;
            }
            ChallengesAndPrizes.SetDirty(_contentLoadingCategory);
        }

        /// <summary>
        /// Returns null before Init, when no page manager exists yet; OnApplicationFocus
        /// null-checks the result.
        /// </summary>
        public iVsUIPage GetPage(VsUIPage targetPage)
        {
            if (m_pageManager == null)
            {
                return null;
            }
            else
            {
                return m_pageManager.GetPage(targetPage);
            }
        }


        // When a page transition is requested, it just gets queued so that the transition is
        // reliably triggered from FixedUpdate().  This is important because otherwise there
        // is potential for disaster-causing errors where pages are in intermediate states between.
        // opening and closing, triggered by user input and not occuring through the queue.
        public void QueuePage(VsUIPage _targetPage, bool _b_hide_other_pages = true)
        {
            // Each call adds an entry even if the same page is already queued, and duplicates are
            // applied one after another.
            VsUIPageTransitionRequest ptr = new VsUIPageTransitionRequest(_targetPage, _b_hide_other_pages);
            m_queue_pageTransitionRequests.Enqueue(ptr);
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException when the queue is empty, so this is
        /// called only from FixedUpdate's loop while Count is above zero.
        /// </summary>
        private void DequeuePage()
        {
            VsUIPageTransitionRequest request = m_queue_pageTransitionRequests.Dequeue();
            SetPage(request.TargetPage, request.HideOtherPages);
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure wins: offline, then the
        /// application id, region and SDK version flags from VersusManager, then sign-in state. For
        /// example, an offline device with an invalid region sees only the no-network message.
        /// </summary>
        public void OpenWeltafen()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_OPEN_WELTAFEN);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Setup fills the shared GenericMessage page now, but the page itself changes
                // later, in FixedUpdate.
                Singleton.GenericMessage.Setup(GPL_NoNetworkConnection);
                Singleton.QueuePage(VsUIPage.GenericMessage, true);
                return;
            }

            if (!VersusManager.Singleton.ValidApplicationIdConfirmed)
            {
                Singleton.GenericMessage.Setup(GPL_InvalidApplicationId);
                Singleton.QueuePage(VsUIPage.GenericMessage, true);
                return;
            }

            if (!VersusManager.Singleton.ValidRegionConfirmed)
            {
                Singleton.GenericMessage.Setup(GPL_InvalidRegion);
                Singleton.QueuePage(VsUIPage.GenericMessage, true);
                return;
            }

            if (!VersusManager.Singleton.ValidSDKVersionConfirmed)
            {
                Singleton.GenericMessage.Setup(GPL_InvalidSDKVersion);
                Singleton.QueuePage(VsUIPage.GenericMessage, true);
                return;
            }

            // Three outcomes: an already signed-in user goes straight to challenges, a stored
            // account token triggers an asynchronous login, and anything else shows AboutWeltafen.
            if (VersusManager.Singleton.IsFullySignedIn)
            {
                Singleton.QueuePage(VsUIPage.ChallengesAndPrizes);
            }
            else if (VersusManager.Singleton.HasAccountToken)
            {
                // The callback runs after the request completes, so the resulting page is queued
                // later, not during this call.
                VersusManager.Singleton.Login(new CallbackRpcResultStatus((netStatus) =>
                {
                    // Hidden before branching, so every outcome, success or error, clears the
                    // spinner.
                    VsLoadingSpinner.Singleton.Hide();
                    if (netStatus.HasError)
                    {
                        VsLogger.Log("[Full Login] Login failed! Error: " + netStatus.ToString());

                        // Converts the raw error code to the enum that the branches below compare
                        // against.
                        VsServerErrorCode errorCode = VsLogger.GetServerErrorCodeEnum(netStatus.error.code);

                        // This error and the not-verified case return early. The invalid-password
                        // case falls through, so AboutWeltafen is queued after it too.
                        if (errorCode == VsServerErrorCode.INVALID_APPLICATION_ID)
                        {
                            Singleton.GenericMessage.Setup(errorCode);
                            Singleton.QueuePage(VsUIPage.GenericMessage);
                            return;
                        }
                        else if (errorCode == VsServerErrorCode.AUTHENTICATION_ACCOUNT_IS_NOT_VERIFIED)
                        {
                            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_LOGIN_EMAIL_NOT_CONFIRMED);
                            // AlmostThere shows, and resends to, the sign-up address, which only the sign-up form sets.
                            VersusManager.Singleton.SetEmail(VersusManager.Singleton.Email);
                            // Passes false for hiding other pages, unlike the other branches here.
                            Singleton.QueuePage(VsUIPage.AlmostThere, false);
                            return;
                        }
                        else if (errorCode == VsServerErrorCode.AUTHENTICATION_FAILED)
                        {
                            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_LOGIN_PASSWORD_FAIL);
                            VsLogger.Log("Authentication failed");
                        }

                        // Logging only; execution continues to AboutWeltafen like any other code
                        // without an early return.
                        if (errorCode == VsServerErrorCode.PLAYER_EXTERNALPLAYERID_ALREADY_TIED_TO_ANOTHER_ACCOUNT)
                        {
                            VsLogger.Log("ExternalPlayerId is already tied to another account.");
                        }

                        if (VsLogger.IsSessionError(errorCode))
                        {
                            VsLogger.Log("Could not create session!");
                        }

                        // Reached by every error except the two early returns above.
                        Singleton.QueuePage(VsUIPage.AboutWeltafen);
                    }
                    else
                    {
                        VsLogger.Log("[Full Login] Initial log-in successful!");
                        // Copies the account email into the settings page before the challenges
                        // page is queued.
                        Singleton.AccountSettings.SetEmailAddress(VersusManager.Singleton.Email);
                        Singleton.QueuePage(VsUIPage.ChallengesAndPrizes);
                    }
                }));
            }
            else
            {
                // With no token at all, the flow starts from the introduction page.
                Singleton.QueuePage(VsUIPage.AboutWeltafen);
            }
        }

        /// <summary>
        /// Ends the session before closing, so pages close with no session left. All six error
        /// layouts use this as their button action.
        /// </summary>
        public void EndLocalSessionAndClose()
        {
            VersusManager.Singleton.EndLocalSession();
            CloseWeltafen();
        }

        /// <summary>
        /// Closes pages at once through the page manager instead of the queue. Requests already
        /// queued are not removed and still run at the next FixedUpdate.
        /// </summary>
        public void CloseWeltafen()
        {
            VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.TAP_CLOSE_WELTAFEN);
            VsAnalyticsManager.Singleton.EndSDKEventTimers();
            m_pageManager.CloseAll();
        }

        /// <summary>
        /// Developer shortcuts, active only once VersusManager is initialised and its config
        /// enables dev commands.
        /// </summary>
        private void Update()
        {
            if (!VersusManager.Singleton.IsInitialized)
            {
                return;
            }
            
            if (!VersusManager.Singleton.Config.DevCommandsEnabled)
            {
                return;
            }

            // The else-if chain handles at most one function or arrow key per frame, taking the
            // first in this order; F7 has no mapping.
            if (Input.GetKeyDown(KeyCode.F1))
            {
                QueuePage(VsUIPage.AboutWeltafen);
            }
            else if (Input.GetKeyDown(KeyCode.F2))
            {
                QueuePage(VsUIPage.ExplanationOfLocationPermission);
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                QueuePage(VsUIPage.SignUpForm);
            }
            else if (Input.GetKeyDown(KeyCode.F4))
            {
                QueuePage(VsUIPage.Login);
            }
            else if (Input.GetKeyDown(KeyCode.F5))
            {
                QueuePage(VsUIPage.EnterEmailResetPassword);
            }
            else if (Input.GetKeyDown(KeyCode.F6))
            {
                QueuePage(VsUIPage.TurnOnLocationPopUp);
            }
            else if (Input.GetKeyDown(KeyCode.F8))
            {
                QueuePage(VsUIPage.ChallengesAndPrizes);
            }
            else if (Input.GetKeyDown(KeyCode.F9))
            {
                QueuePage(VsUIPage.ChallengeDetails);
            }
            else if (Input.GetKeyDown(KeyCode.F10))
            {
                QueuePage(VsUIPage.PrizeDetailsPopUp);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                // The arrow keys step through pages directly on the page manager, bypassing the
                // queue.
                m_pageManager.DEBUG_DecrementPage();
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                m_pageManager.DEBUG_IncrementPage();
            }

            // The bracket keys are separate ifs, so they can fire in the same frame as a function
            // key.
            if (Input.GetKeyDown(KeyCode.LeftBracket))
            {
                VsLoadingSpinner.Singleton.Hide();
            }

            if (Input.GetKeyDown(KeyCode.RightBracket))
            {
                VsLoadingSpinner.Singleton.Show();
            }
        }

        /// <summary>
        /// Runs at the physics rate and is the single place where queued page transitions are
        /// applied.
        /// </summary>
        private void FixedUpdate()
        {
            if (!VersusManager.Singleton.IsInitialized)
            {
                return;
            }
            // A duplicate that has not yet been destroyed does nothing here, so only the
            // registered instance drains its queue and ticks the page manager.
            if (m_singleton != this)
            {
                // Ignore double entries into the array.
                return;
            }
            
            // Drains every pending request in FIFO order within one step. Any request queued while
            // the loop runs is also applied before the loop ends.
            while(m_queue_pageTransitionRequests.Count > 0)
            {
                DequeuePage();
            }
            
            // The page manager's tick runs after the transitions, so it sees the pages just set.
            m_pageManager.CustomFixedUpdate();

            // The spinner ticks only while it is shown.
            if (VsLoadingSpinner.Singleton.IsActive)
            {
                VsLoadingSpinner.Singleton.CustomFixedUpdate();
            }
        }

        /// <summary>
        /// Valid for 0 to 100 only. Any other value throws IndexOutOfRangeException, and a call
        /// made before Init fills the array throws NullReferenceException.
        /// </summary>
        public string GetPercentageString(int n_percentage)
        {
            return m_a_str_percentages[n_percentage];
        }

        /// <summary>
        /// Shows one prize: it marks the prize viewed by pop-up, fills the ChallengeWon page and
        /// saves at once. Its continue button closes Weltafen instead of showing further prizes.
        /// </summary>
        public void ShowOneOffPopUp(VsPrize _vsPrize)
        {
            VsLogger.Log("ShowOneOffPopUp-> Showing new prize: " + _vsPrize.prizeId + " " + Time.time);

            VersusManager.Singleton.MarkPrizeAsViewed(_vsPrize.prizeId, VsMeansOfViewingPrize.PopUp);
            ChallengeWon.Set(_vsPrize);
            ChallengeWon.SetContinueButtonDelegate(CloseWeltafen);
            VersusManager.Singleton.Save();
            QueuePage(VsUIPage.ChallengeWon);
        }

        /// <summary>
        /// Works as a chain: each call shows the first unviewed prize and sets itself as the
        /// continue action, so each press moves on. Marking the prize viewed before queueing makes
        /// the next call pick a different one. With prizes A and B unviewed, the first call shows
        /// A, continue shows B, and the next continue finds none, clears the delegate, saves and
        /// closes.
        /// </summary>
        public void ShowPopUpsForNewPrizes()
        {
            string prizeId = VersusManager.Singleton.GetFirstUnviewedPrizeId(VsMeansOfViewingPrize.PopUp);
            if (prizeId == null)
            {
                VsLogger.Log("ShowPopUpsForNewPrizes-> No more new prizes found! " + Time.time);
                ChallengeWon.SetContinueButtonDelegate(null);
                // Saving happens once at the end of the chain rather than per prize.
                VersusManager.Singleton.Save();
                CloseWeltafen();
                return;
            }
            VsLogger.Log("ShowPopUpsForNewPrizes-> Showing new prize: " + prizeId + " " + Time.time);

            VsPrize vsPrize = VersusManager.Singleton.GetPrizeFromId(prizeId);

            VersusManager.Singleton.MarkPrizeAsViewed(prizeId, VsMeansOfViewingPrize.PopUp);
            ChallengeWon.Set(vsPrize);
            ChallengeWon.SetContinueButtonDelegate(ShowPopUpsForNewPrizes);
            QueuePage(VsUIPage.ChallengeWon);
        }

        // Custom callback registered with VsCallbackManager for the WonChallenges event.
        public void WonChallenges(List<VsChallenge> _challengeList)
        {
            // Marks all three cached lists stale. The visible view is rebuilt here only when the
            // challenges page is active and enabled.
            SetDirty(VsContentLoadingCategory.AvailableChallenges);
            SetDirty(VsContentLoadingCategory.ActiveChallenges);
            SetDirty(VsContentLoadingCategory.Prizes);
            if (ChallengesAndPrizes.isActiveAndEnabled)
            {
                ChallengesAndPrizes.RefreshContentView();
            }
        }

        // Custom callback registered with VsCallbackManager for the UpdatedChallenges event.
        public void UpdatedChallenges(List<VsChallenge> _challengeList)
        {
            // Only the active list is marked stale, so available challenges and prizes keep their
            // cache.
            SetDirty(VsContentLoadingCategory.ActiveChallenges);
            if (ChallengesAndPrizes.isActiveAndEnabled)
            {
                ChallengesAndPrizes.RefreshContentView();
            }
        }

        // Callback fired when a challenge is won,
        // used for updating UI where applicable.
        public void WonChallenge(VsPrize _vsPrize)
        {
            // Not among the callbacks Init registers. Whatever invokes it gets the challenges page
            // on its prizes tab, followed by the prize page.
            SetDirty(VsContentLoadingCategory.AvailableChallenges);
            SetDirty(VsContentLoadingCategory.ActiveChallenges);
            SetDirty(VsContentLoadingCategory.Prizes);

            // Queue order matters: ChallengesAndPrizes is applied first and ChallengeWon second,
            // in the same FixedUpdate.
            QueuePage(VsUIPage.ChallengesAndPrizes);
            // The tab is set and ticked right away, before the queued transition runs, so the
            // prizes tab is already chosen when the page opens.
            ChallengesAndPrizes.SetContentViewInstant(VsContentPage.PrizesWon);
            ChallengesAndPrizes.CustomFixedUpdate();

            ChallengeWon.Set(_vsPrize);
            QueuePage(VsUIPage.ChallengeWon);
        }

        // Callback fired when a challenge is lost,
        // used for updating UI where applicable.
        public void LostChallenge(VsPrize _vsPrize)
        {
            // Unlike WonChallenge, the prize cache is kept and no prize page is queued; the page
            // opens on the new-challenges tab.
            SetDirty(VsContentLoadingCategory.AvailableChallenges);
            SetDirty(VsContentLoadingCategory.ActiveChallenges);

            QueuePage(VsUIPage.ChallengesAndPrizes);
            ChallengesAndPrizes.SetContentViewInstant(VsContentPage.NewChallenges);
            ChallengesAndPrizes.CustomFixedUpdate();
        }

        // Callback fired when a challenge is cancelled,
        // used for updating UI where applicable.
        public void CancelledChallenge()
        {
            // Marks the lists stale without changing pages or refreshing the view.
            SetDirty(VsContentLoadingCategory.AvailableChallenges);
            SetDirty(VsContentLoadingCategory.ActiveChallenges);
        }

        // Callback fired when a challenge is updated,
        // used for updating UI where applicable.
        public void UpdatedChallenge()
        {
            // Only the active list is affected, and no page is refreshed or queued.
            SetDirty(VsContentLoadingCategory.ActiveChallenges);
        }

        // Checks specifically for common API error codes which should reset the flow
        // back to log in or force close Weltafen. Shared logic specific to each
        // critical error is contained within this function.
        public bool HandleCriticalAPIErrors(NetRequestStatus _netStatus)
        {
            bool returnVal = false;

            // Classifies the error once. A session error takes precedence over every other check
            // and ends the session and closes.
            VsServerErrorCode errorCode = VsLogger.GetServerErrorCodeEnum(_netStatus.error.code);
            bool isSessionError = VsLogger.IsSessionError(errorCode);

            if (isSessionError)
            {
                EndLocalSessionAndClose();
            }
            else if (errorCode == VsServerErrorCode.INVALID_REGION)
            {
                Singleton.GenericMessage.Setup(errorCode);
                Singleton.QueuePage(VsUIPage.GenericMessage);
            }
            else if (errorCode == VsServerErrorCode.INVALID_APPLICATION_ID)
            {
                Singleton.GenericMessage.Setup(errorCode);
                Singleton.QueuePage(VsUIPage.GenericMessage);
            }
            else if (_netStatus.error.message == VsEndpoint_Base.TIMEOUT_ERRMSG)
            {
                // Timeouts are recognised by comparing the error message text with the endpoint
                // constant, not by their code.
                Singleton.GenericMessage.Setup(Singleton.GPL_TimeOut);
                Singleton.QueuePage(VsUIPage.GenericMessage);
            }

            // The result is true only for session errors; the region, application-id and timeout
            // cases show a message yet return false.
            returnVal |= isSessionError;

            return returnVal;
        }

        /// <summary>
        /// Builds the page list on first use, and again whenever it is empty. Once filled it is
        /// never refreshed, so pages added later are not found.
        /// </summary>
        private void PageVerification()
        {
            if ((m_Pages == null) || (m_Pages.Count == 0))
            {
                // The true argument includes inactive children, so closed pages are found too.
                m_Pages = new List<VsUIPage_Base>(GetComponentsInChildren<VsUIPage_Base>(true));
            }
        }

        public List<VsUIPage_Base> Pages
        {
            get
            {
                PageVerification();
                return m_Pages;
            }
        }

        /// <summary>
        /// Like each typed page property below, this scans the cached list on every read. It
        /// returns the first page whose type is this class or derives from it, or null when none is
        /// present.
        /// </summary>
        public VsUIPage_AboutWeltafen AboutWeltafen
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_AboutWeltafen) as VsUIPage_AboutWeltafen;
            }
        }
        
        public VsUIPage_ExplanationOfLocationPermission ExplanationOfLocationPermission
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ExplanationOfLocationPermission) as VsUIPage_ExplanationOfLocationPermission;
            }
        }
        public VsUIPage_SignUpForm SignUpForm
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_SignUpForm) as VsUIPage_SignUpForm;
            }
        }
        public VsUIPage_Login Login
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_Login) as VsUIPage_Login;
            }
        }
        
        
        public VsUIPage_EnterEmailResetPassword EmailResetPassword
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_EnterEmailResetPassword) as VsUIPage_EnterEmailResetPassword;
            }
        }

        public VsUIPage_TurnOnLocationPopUp TurnOnLocationPopUp
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_TurnOnLocationPopUp) as VsUIPage_TurnOnLocationPopUp;
            }
        }
        /// <summary>
        /// Read many times in this class, and each read repeats the PageVerification call and a
        /// linear search.
        /// </summary>
        public VsUIPage_ChallengesAndPrizes ChallengesAndPrizes
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChallengesAndPrizes) as VsUIPage_ChallengesAndPrizes;
            }
        }
        public VsUIPage_ChallengeDetails ChallengeDetails
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChallengeDetails) as VsUIPage_ChallengeDetails;
            }
        }
        public VsUIPage_ChallengeInProgressDetails ChallengeInProgressDetails
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChallengeInProgressDetails) as VsUIPage_ChallengeInProgressDetails;
            }
        }
        
        public VsUIPage_PrizeDetailsPopUp PrizeDetailsPopUp
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_PrizeDetailsPopUp) as VsUIPage_PrizeDetailsPopUp;
            }
        }
        public VsUIPage_PrizeDetailsAction PrizeDetailsAction
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_PrizeDetailsAction) as VsUIPage_PrizeDetailsAction;
            }
        }
        public VsUIPage_SweepstakeDetails SweepstakeDetails
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_SweepstakeDetails) as VsUIPage_SweepstakeDetails;
            }
        }
        /// <summary>
        /// ChallengeWon's content and continue action are set through this property before its page
        /// request is queued.
        /// </summary>
        public VsUIPage_ChallengeWon ChallengeWon
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChallengeWon) as VsUIPage_ChallengeWon;
            }
        }
        public VsUIPage_AccountSettings AccountSettings
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_AccountSettings) as VsUIPage_AccountSettings;
            }
        }
        public VsUIPage_ChangePassword ChangePassword
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChangePassword) as VsUIPage_ChangePassword;
            }
        }
        public VsUIPage_AlmostThere AlmostThere
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_AlmostThere) as VsUIPage_AlmostThere;
            }
        }

        /// <summary>
        /// _debugOutput is only assigned in SetPage, so this needs at least one page transition to
        /// have been applied.
        /// </summary>
        public void SetDebugText(string str_text)
        {
            _debugOutput.SetText(str_text);
        }

        public VsUIPage_TimeOut TimeOut
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_TimeOut) as VsUIPage_TimeOut;
            }
        }

        public VsUIPage_SweepstakesEmailSent SweepstakesEmailSent
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_SweepstakesEmailSent) as VsUIPage_SweepstakesEmailSent;
            }
        }

        public VsUIPage_PasswordChangedSuccessfully PasswordChangedSuccessfully
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_PasswordChangedSuccessfully) as VsUIPage_PasswordChangedSuccessfully;
            }
        }
        public VsUIPage_NewTOSPopup NewTOSPopup
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_NewTOSPopup) as VsUIPage_NewTOSPopup;
            }
        }
        
        public VsUIPage_ChallengeStarted ChallengeStarted
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_ChallengeStarted) as VsUIPage_ChallengeStarted;
            }
        }
        public VsUIPage_PasswordResetEmailSent PasswordResetEmailSent
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_PasswordResetEmailSent) as VsUIPage_PasswordResetEmailSent;
            }
        }
        /// <summary>
        /// OpenWeltafen and HandleCriticalAPIErrors call Setup on this page before queueing it.
        /// </summary>
        public VsUIPage_GenericMessage GenericMessage
        {
            get
            {
                PageVerification();
                return m_Pages.Find(x => x is VsUIPage_GenericMessage) as VsUIPage_GenericMessage;
            }
        }

        /// <summary>
        /// Unity calls this on focus changes. It acts only after initialisation, with a page open
        /// (index 0 or above), and on iOS or Android players.
        /// </summary>
        public void OnApplicationFocus(bool b_has_focus)
        {
            if (!VersusManager.Singleton.IsInitialized)
            {
                return;
            }

            if (m_pageManager.CurrentPageIndex < 0)
            {
                return;
            }

            if (!IsMobileBuild)
            {
                return;
            }

            // Regaining focus resumes the current page; losing focus pauses the analytics timers.
            if (b_has_focus)
            {
                iVsUIPage page = GetPage(CurrentPage);
                if (page != null)
                {
                    page.Resume();
                }
            }
            else
            {
                VsAnalyticsManager.Singleton.PauseSDKEventTimers();
            }
        }

        public void OnApplicationQuit()
        {
            VsAnalyticsManager.Singleton.EndSDKEventTimers();
        }

        public bool IsMobileBuild
        {
            get
            {
                // Editor and desktop players return false, so focus handling is skipped there.
                return (Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android);
            }
        }

        /// <summary>
        /// Classifies the screen by aspect ratio, testing both orientations in this order with a
        /// tolerance of 0.01. For 1920x1080, 1.778 matches 16/9 and gives PHONE_16_9; 2048x1536
        /// gives 1.333 and PAD_4_3; 1280x800 gives 1.6, matches nothing and falls through to
        /// PHONE_16_10.
        /// </summary>
        public DeviceID GetDeviceID()
        {
            if (FloatComparison(GetAspectRatio(), 3f / 4f, 0.01f) ||
                FloatComparison(GetAspectRatio(), 4f / 3f, 0.01f))
            {
                return DeviceID.PAD_4_3;
            }
            else if (FloatComparison(GetAspectRatio(), 2f / 3f, 0.01f) ||
                     FloatComparison(GetAspectRatio(), 3f / 2f, 0.01f))
            {
                return DeviceID.PAD_3_2;
            }
            else if (FloatComparison(GetAspectRatio(), 1125f / 2436f, 0.01f) ||
                     FloatComparison(GetAspectRatio(), 2436f / 1125f, 0.01f))
            {
                // Reached for ratios near 0.462 (1125/2436) or its inverse, about 2.165.
                return DeviceID.IPHONEX;
            }
            else if (FloatComparison(GetAspectRatio(), 9f / 16f, 0.01f) ||
                     FloatComparison(GetAspectRatio(), 16f / 9f, 0.01f))
            {
                return DeviceID.PHONE_16_9;
            }
            else
            {
                // Any unmatched ratio lands here, not only 16:10.
                return DeviceID.PHONE_16_10;
            }
        }

        /// <summary>
        /// LANDSCAPE is explicitly 0, so PORTRAIT is 1.
        /// </summary>
        public enum Orientation
        {
            LANDSCAPE = 0,
            PORTRAIT
        }

        public Orientation GetOrientation()
        {
            // A square screen, with a ratio of exactly 1, counts as landscape.
            if (GetAspectRatio() < 1f)
            {
                return Orientation.PORTRAIT;
            }

            return Orientation.LANDSCAPE;
        }

        /// <summary>
        /// Read afresh from Screen on each call, so it follows the current orientation.
        /// </summary>
        public float GetAspectRatio()
        {
            return (float)Screen.width / (float)Screen.height;
        }

        private bool FloatComparison(float value1, float value2, float margin)
        {
            // Absolute difference, inclusive at the margin.
            return Math.Abs(value1 - value2) <= margin;
        }

        /// <summary>
        /// Plain auto-property with no logic. It starts false and nothing in this class sets it.
        /// </summary>
        public bool HasRequestPermissionOniOSAlready
        {
            get;
            set;
        }
    }
}
