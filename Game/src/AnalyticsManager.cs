/*
 * Records analytics events for the game through the DeltaDNA SDK and relays the SDK's
 * push-notification callbacks to subscribers. Awake must run first: it sets the singleton, starts
 * the SDK with a user ID kept in the keychain, hooks the push and new-session callbacks, queues
 * attribution and advertising-ID reporting, and creates the install tracker and player-cohort
 * manager that several event methods read. Each public event method builds a GameEvent from the
 * parameter-key constants below, adds optional context through the Add...ToEvent helpers, and
 * passes it to SendGameEvent. SendGameEvent stamps client and device fields, optionally logs the
 * payload, and records it. Session boundaries come from OnApplicationPause, which sends gameEnded,
 * and from the SDK's new-session callback, which sends gameStarted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;

public class AnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Each member's name, through ToString, becomes the screenName value sent by EnterScreen and
	/// ButtonTap, so renaming a member changes the reported string. none is pinned to 100 so it
	/// stays apart from the real screens; ButtonTap treats it as "no screen" and leaves the
	/// parameter out.
	/// </summary>
	public enum ScreenName
	{
		connectionScreen,
		packSelectScreen,
		playerSelectScreen,
		storeFront,
		ftueLaunchScreen,
		returnLaunchScreen,
		tutorialScreen,
		tutorialScreenRepeat,
		deviceHomeScreen,
		deviceAppleTVScreen,
		deviceMacScreen,
		devicePhoneScreen,
		deviceAirplayScreen,
		deviceChromecastScreen,
		deviceX1Screen,
		enterCode,
		displayLaunchScreen,
		displayTutorial,
		none = 100,
	}

	// ButtonTap
	public enum ButtonName
	{
		/// <summary>
		/// none is the default value 0. Unlike ScreenName.none, nothing in this class checks for
		/// it, so passing it to ButtonTap sends the literal "none" as the button name.
		/// </summary>
		none,

		tutorial,
		skipToConnect,
		proceed,
		skip,
		devicesSupported,

		deviceAppleTV,
		deviceMac,
		devicePhone,
		deviceAirplay,
		deviceChromecast,
		deviceX1,

		enterCode,
		codeSubmit,
		codeScreenClose,

		mailingListOpen,
		mailingListClose,
		emailAddressSubmit,
		mailingListOpenAddAnother,
	}

	/// <summary>
	/// The member name is sent as the notificationOrigin value by the notification popup events
	/// below.
	/// </summary>
	public enum NotificationOrigin
	{
		Unset,
		Unrecognized,
		DeltaDNA,
		Helpshift,
		FeedbackRequest,
		PackSelectScreen_UserTappedButton,
		ConnectionScreen_FirstProactivePrompt,
		ConnectionScreen_SecondProactivePrompt
	}

	/// <summary>
	/// Sent through ToString as the preRequestNotificationPermission value of the popup events.
	/// </summary>
	public enum NotificationPermission
	{
		Unset,
		Enabled,
		Disabled
	}

	/// <summary>
	/// These public delegate fields start as empty delegates, so the Handle... methods can call
	/// Invoke with no null check even when nothing has subscribed. Because they are fields and not
	/// events, assigning with = instead of += replaces every existing subscriber.
	/// </summary>
	public System.Action<AnalyticsPushNotification> OnLaunchedFromPushNotification = delegate (AnalyticsPushNotification a) { };
	public System.Action<AnalyticsPushNotification> OnReceivedPushNotification = delegate (AnalyticsPushNotification a) { };
	public System.Action<string> OnDidRegisterForPushNotifications = delegate (string a) { };
	public System.Action<string> OnDidFailToRegisterForPushNotifications = delegate (string a) { };

	/// <summary>
	/// Created and given this instance through Setup near the end of Awake; this class does nothing
	/// else with it.
	/// </summary>
	protected AnalyticsConnectionHandler _analyticsConnectionHandler;

	/// <summary>
	/// Assigned in the inspector. If it is missing, Awake only logs an error and carries on.
	/// </summary>
	[SerializeField]
	protected CustomerSupportConfig _customerSupportConfig;
	public CustomerSupportConfig customerSupportConfig { get { return _customerSupportConfig; } }


	[SerializeField]
	protected PlayerPrefInt _totalGameIDCountPref;
	public PlayerPrefInt totalGameIDCountPref { get { return _totalGameIDCountPref; } }

	[SerializeField]
	protected PlayerPrefInt _totalRoundsFinishedPref;
	public PlayerPrefInt totalRoundsFinishedPref { get { return _totalRoundsFinishedPref; } }

	[SerializeField]
	protected PlayerPrefInt _qualifiedGameIDCountPref;
	public PlayerPrefInt qualifiedGameIDCountPref { get { return _qualifiedGameIDCountPref; } }

	[SerializeField]
	protected PlayerPrefInt _roundsFinishedThisGamePref;
	public PlayerPrefInt roundsFinishedThisGamePref { get { return _roundsFinishedThisGamePref; } }

	[SerializeField]
	protected PlayerPrefInt _playerCohortPref;
	public PlayerPrefInt playerCohortPref { get { return _playerCohortPref; } }

	[SerializeField]
	protected PlayerPrefString _installIdPref;
	public PlayerPrefString installIdPref { get { return _installIdPref; } }

	/// <summary>
	/// Created in Awake. GameStarted and GameEnded read installId from it, so both throw a
	/// NullReferenceException if they are called before Awake.
	/// </summary>
	protected InstallTracker _installTracker;
	/// <summary>
	/// Created as the last step of Awake. NewGameID, PlayerCohortChanged and RoundFinished all
	/// dereference it, so they need Awake to have finished.
	/// </summary>
	protected PlayerCohortManager _playerCohortManager;

	/// <summary>
	/// Set to a placeholder in Awake and replaced by a real launch payload until that payload is
	/// marked processed.
	/// </summary>
	protected AnalyticsPushNotification _launchPushNotification;

	/// <summary>
	/// Set unconditionally in Awake, so if a second AnalyticsManager wakes it replaces the first as
	/// the one returned by Singleton().
	/// </summary>
	protected static AnalyticsManager _singleton;

	protected const string COLLECT_URL = "https://collectYOUR_ACCOUNT_ID.deltadna.net/collect/api";
	protected const string ENGAGE_URL = "https://engageYOUR_ACCOUNT_ID.deltadna.net";

	// WeltafenActivatedChallenge
	protected const string CHALLENGE_EXPIRATION_TIME = "challengeExpirationTime";
	protected const string CHALLENGE_INSTANCE_ID = "challengeInstanceId";
	protected const string CHALLENGE_NAME = "challengeName";
	protected const string CHALLENGE_STATE = "challengeState";
	protected const string CHALLENGE_STRUCTURE_ID = "challengeStructureId";


	// networkError
	protected const string FAILURE_CODE = "failureCode";
	/// <summary>
	/// Parameter key strings. Changing a value renames that parameter in every event that uses the
	/// constant.
	/// </summary>
	protected const string CONNECTION_FAILURE_TYPE = "connectionFailureType";
	protected const string SILENT_ERROR = "silentError";

	// connectionResolved
	protected const string CONNECTION_SUCCEEDED = "connectionSucceeded";

	// connectionAttempted
	public const string CONNECTION_TYPE = "connectionType";
	/// <summary>
	/// These keys are public so code outside this class can add the same parameter names to its own
	/// GameEvents before passing them to SendGameEvent.
	/// </summary>
	public const string CONNECTION_ID = "connectionID";
	public const string DEVICE_ROLE = "deviceRole";
	
	// playerSelected
	protected const string FIRST_TIME_ACTIVE_IN_SESSION = "firstTimeActiveInSession";
	
	// gameDisconnected
	protected const string GAME_ID = "gameID";
	protected const string CONNECTED_DEVICE_MODEL = "connectedDeviceModel";
	public const string CONNECTED_DEVICE_PLATFORM = "connectedDevicePlatform";
	public const string PHOTON_ROOM_CODE = "photonRoomCode";

	// roundStarted, phraseResolved, roundFinished
	protected const string IS_RANDOM_PACK = "isRandomPack";

	// gameDisconnected
	protected const string MANUAL_DISCONNECT = "manualDisconnect";
	protected const string MANUAL_DISCONNECT_REQUESTED_FROM_OTHER_DEVICE = "manualDisconnectRequestedFromOtherDevice";

	// roundFinished
	public const string MANUAL_ROUND_QUIT = "manualRoundQuit";

	// gameDisconnected + connectionResolved
	protected const string NETWORKING_TYPE_AVAILABLE = "networkingTypeAvailable";

	// playerSelected
	protected const string NEW_PLAYER = "newPlayer";

	// roundStarted, openPack, phraseResolved, roundFinished
	public const string PACK_NAME = "packName";
	/// <summary>
	/// Sent by OpenPack, PhraseResolved, RoundFinished and RoundStarted, and also used by
	/// AddIsVIPPackToGameEvent as the lookup into the VIP pack list.
	/// </summary>
	public const string PACK_ID = "packID";


	// phraseResolved
	protected const string PHRASE_CAME_FROM_RECONSTRUCTION = "phraseCameFromReconstruction";
	protected const string PHRASE_DIFFICULTY = "phraseDifficulty";
	protected const string PHRASE_ID = "phraseID";
	protected const string PHRASE_NAME = "phraseName";
	protected const string PHRASE_NUM_ACTIONS = "phraseNumActions";
	protected const string PHRASE_DURATION = "phraseDuration";
	protected const string PHRASE_SCORED = "phraseScored";

	// roundFinished
	public const string PHRASES_SCORED = "phrasesScored";
	public const string PHRASES_SKIPPED = "phrasesSkipped";

	// playerSelected
	protected const string PLAYER_ID = "playerID";

	// WeltafenFulfillPrize
	protected const string PRIZE_ID = "prizeId";
	protected const string PRIZE_NAME = "prizeName";

	// playerSelected
	protected const string RETOOK_PHOTO = "retookPhoto";
	
	// enterScreen
	protected const string SCREEN_NAME = "screenName";

	// playerSelected
	protected const string SELFIE_COUNT = "selfieCount";

	// serverResponse, roomCodeGenerated
	protected const string SERVER_REGION = "serverRegion";

	// serverResponse
	protected const string SERVER_RESPONSE_TIME = "serverResponseTime";

	// phraseResolved
	protected const string TIME_TO_FIRST_EMOJI = "timeToFirstEmoji";

	protected const string NEW_PACKS_AVAILABLE_NOTIFICATION_PREFERENCE = "newPacksAvailableNotificationPreference";
	public const string NOTIFICATION_ORIGIN = "notificationOrigin";
	public const string UNRECOGNIZED_NOTIFICATION_ORIGIN_VALUE = "unrecognizedNotificationOriginValue";
	protected const string PRE_REQUEST_NOTIFICATION_PERMISSION = "preRequestNotificationPermission";
	protected const string NOTIFICATIONS_ACCEPTED = "notificationsAccepted";
	protected const string NOTIFICATION_PERMISSION_ISSUE_RESOLVED = "notificationPermissionIssueResolved";

	protected const string ADVERTISING_ID = "advertisingID";
	protected const string ADVERTISING_TRACKING_ENABLED = "advertisingTrackingEnabled";

	protected const string AIRPLAY_HOWTO_RESOLUTION = "airplayHowToResolution";

	public const string CLIENT_VERSION = "clientVersion";
	/// <summary>
	/// These five keys, together with CLIENT_VERSION, are attached by SendGameEvent to every event
	/// it sends.
	/// </summary>
	public const string DEVICE_TYPE = "deviceType";
	public const string HARDWARE_VERSION = "hardwareVersion";
	public const string OPERATING_SYSTEM = "operatingSystem";
	public const string OPERATING_SYSTEM_VERSION = "operatingSystemVersion";
	protected const string USER_LOCALE = "userLocale";

	protected const string PUSH_NOTIFICATION_TOKEN = "pushNotificationToken";
	protected const string ANDROID_REGISTRATION_ID = "androidRegistrationID";

	// gameStarted
	protected const string RESUME_FROM_BACKGROUND = "resumeFromBackground";

	// playerCohortChanged
	protected const string TOTAL_GAME_ID_COUNT = "totalGameIDCount";
	public const string TOTAL_ROUNDS_FINISHED = "totalRoundsFinished";
	protected const string QUALIFIED_GAME_ID_COUNT = "qualifiedGameIDCount";
	protected const string PLAYER_COHORT = "playerCohort";

	// openedPackSelectPushNotificationSlideout
	protected const string PACK_SELECT_PUSH_NOTIFICATION_SLIDEOUT_FORCED_OPEN = "packSelectPushNotificationSlideoutForcedOpenByGameRounds";

	// gameStarted
	public const string INSTALL_ID = "installID";

	// buttonTap
	protected const string BUTTON_NAME = "buttonName";
	public const string SKU = "sku";

	// receiptValidated
	protected const string RECEIPT_VALIDATED = "receiptValidated";
	/// <summary>
	/// Used as a parameter in both ReceiptValidated and RestorePurchaseValidated. RECEIPT_VALIDATED
	/// above is also the event name of ReceiptValidated.
	/// </summary>
	protected const string PURCHASE_FAILURE_REASON = "purchaseFailureReason";
	protected const string TRANSACTION_ID = "transactionID";
	protected const string RECEIPT_START_DATE = "receiptStartDate";
	protected const string RECEIPT_END_DATE = "receiptEndDate";
	protected const string DISCOUNT_CODE = "discountCode";

	// roundFinished, phraseResolved, openPack, roundStarted
	protected const string ACTIVE_PASS = "activePass";
	protected const string VIP_PACK = "vipPack";
	/// <summary>
	/// Added by AddActivePassInfoToEvent only while the network layer is active and there is no
	/// local secondary display.
	/// </summary>
	protected const string PAIRED_DEVICE_ACTIVE_PASS = "pairedDeviceActivePass";

	protected const string BLANK_STRING = "";

	/// <summary>
	/// For convenient sending of game event dictionaries.
	/// </summary>
	public static void SendGameEvent(GameEvent gameEvent)
	{
		// These lines change the GameEvent the caller passed in, so the extra fields are present
		// before the debug dump and before RecordEvent. The client version comes from the SDK,
		// where Awake set it before any event could be sent.
		gameEvent.AddParam(AnalyticsManager.CLIENT_VERSION, DDNA.Instance.ClientVersion);
		gameEvent.AddParam(AnalyticsManager.DEVICE_TYPE, ClientInfo.DeviceType);
		gameEvent.AddParam(AnalyticsManager.HARDWARE_VERSION, ClientInfo.DeviceModel);
		gameEvent.AddParam(AnalyticsManager.OPERATING_SYSTEM, ClientInfo.OperatingSystem);
		gameEvent.AddParam(AnalyticsManager.OPERATING_SYSTEM_VERSION, ClientInfo.OperatingSystemVersion);

		// The whole logging block runs only when the debug config asks for it. Its two error
		// branches only report a problem; in both of them the event still reaches RecordEvent
		// below.
		if (DebugConfig.Singleton().GetLogAnalyticsEventData())
		{
			string logMessage = "";

			// The dictionary form is inspected only for logging. The two key constants declared
			// after this method have to match the keys AsDictionary produces, or the else branch
			// below reports them as missing.
			Dictionary<string, object> gameEventDictionary = gameEvent.AsDictionary();

			bool gameEventDictionaryContainsEventNameKey = gameEventDictionary.ContainsKey(GAME_EVENT_KEY_EVENT_NAME);
			bool gameEventDictionaryContainsEventParamsKey = gameEventDictionary.ContainsKey(GAME_EVENT_KEY_EVENT_PARAMS);

			if (gameEventDictionaryContainsEventNameKey && gameEventDictionaryContainsEventParamsKey)
			{
				logMessage = string.Format("----- Sending event '{0}' -----\n", gameEventDictionary[GAME_EVENT_KEY_EVENT_NAME]);

				// The as-cast yields null instead of throwing when eventParams holds some other
				// type, which sends control to the error branch.
				Dictionary<string, object> eventParams = gameEventDictionary[GAME_EVENT_KEY_EVENT_PARAMS] as Dictionary<string, object>;

				if (eventParams != null)
				{
					logMessage += DEBUG_LOG_LINE_BREAK;

					foreach (KeyValuePair<string, object> pair in eventParams)
					{
						// A null parameter value throws here, and that stops the event from being
						// recorded, but only while debug logging is enabled.
						logMessage += string.Format("{0}: {1}\n", pair.Key, pair.Value.ToString());
					}

					logMessage += DEBUG_LOG_LINE_BREAK;
				}
				else
				{
					string exceptionMessage = string.Format("Failed to cast Dictionary<object,string> at Key {0} for the game event dictionary named '{1}'", GAME_EVENT_KEY_EVENT_PARAMS, gameEventDictionary[GAME_EVENT_KEY_EVENT_NAME]);

					// The event name goes into the message, and the header line built above is
					// still printed by Debug.Log after this error.
					LogHelper.LogErrorAndSendToCrashlytics(exceptionMessage, DDNA_LOGGING_EXCEPTION);
				}

				Debug.Log(logMessage);
			}
			else
			{
				// The message reports which of the two keys was missing as booleans, for example
				// "Contains event name key: True. Contains event params key: False".
				string exceptionMessage = string.Format("Game event dictionary either did not have the event name key or event params key. See following details.\nContains event name key: {0}. " +
					"Contains event params key: {1}", gameEventDictionaryContainsEventNameKey, gameEventDictionaryContainsEventParamsKey);

				LogHelper.LogErrorAndSendToCrashlytics(exceptionMessage, DDNA_LOGGING_EXCEPTION);
			}
		}

		// Recording does not upload by itself here. EnterScreen, SetNewPacksNotificationPreference
		// and GameEnded call Upload explicitly to push queued events.
		DDNA.Instance.RecordEvent(gameEvent);
	}
	/// <summary>
	/// C# allows these constants to be declared after SendGameEvent, which uses them. Their order
	/// in the class does not matter.
	/// </summary>
	public const string GAME_EVENT_KEY_EVENT_NAME = "eventName";
	public const string GAME_EVENT_KEY_EVENT_PARAMS = "eventParams";
	public const string DEBUG_LOG_LINE_BREAK = "--------------------------------\n";

	public const string DDNA_LOGGING_EXCEPTION = "DDNALoggingException";

	protected void Awake()
	{
		// Awake stores this instance first so that Singleton() already returns it for any callback
		// or helper that runs while the rest of Awake is still setting up.
		_singleton = this;

		// The placeholder launch notification has an empty payload and is never null, so
		// LaunchedWithPushNotification() always returns true once Awake has run. Callers have to
		// check processed and the payload values instead of relying on that method.
		_launchPushNotification = new AnalyticsPushNotification(string.Empty, true);

		// The install tracker is set up before the SDK starts, so its installId is ready for the
		// gameStarted event sent from the new-session callback.
		_installTracker = new InstallTracker();
		_installTracker.Init();

		if (_customerSupportConfig == null)
		{
			Debug.LogError(typeof(CustomerSupportConfig).ToString() + " reference is null. This will cause analytics reporting issues!");
		}

		// The client version has to be on the SDK before SendGameEvent reads
		// DDNA.Instance.ClientVersion. Here it is set before StartSDK and before any event is
		// built.
		DDNA.Instance.ClientVersion = ApplicationHelper.GetAppVersion();

		// Override platform to LINUX for X1
		ConditionallyOverridePlatform(DDNA.Instance);

		// Registration is requested before the four handlers are attached. Each lambda just
		// forwards the SDK's string argument to the matching Handle... method, which then raises
		// this class's public delegate.
		DDNA.Instance.AndroidNotifications.RegisterForPushNotifications();
		DDNA.Instance.AndroidNotifications.OnDidLaunchWithPushNotification += (payload) => { HandleDidLaunchWithPushNotification(payload); };
		DDNA.Instance.AndroidNotifications.OnDidReceivePushNotification += (payload) => { HandleDidReceivePushNotification(payload); };
		DDNA.Instance.AndroidNotifications.OnDidRegisterForPushNotifications += (deviceToken) => { HandleDidRegisterForPushNotifications(deviceToken); };
		DDNA.Instance.AndroidNotifications.OnDidFailToRegisterForPushNotifications += (errorString) => { HandleDidFailToRegisterForPushNotifications(errorString); };

		// The user ID is kept in the keychain rather than in PlayerPrefs so the same analytics
		// identity survives a reinstall. A null or empty stored value lets StartSDK pick its own
		// ID, which is then written back below.
		string previousUserId = FSG.iOSKeychain.Keychain.GetValue(KeychainKeys.GetDeltaDNAUserIDKeychainKey());
		// idToUse stays null unless a non-empty ID was found, and StartSDK receives that null to
		// mean "generate one".
		string idToUse = null;
		if (!string.IsNullOrEmpty(previousUserId))
		{
			idToUse = previousUserId;
		}

		// A timeout of 0 turns off the SDK's own session expiry, so new sessions come only from
		// the SDK's session handling and not from elapsed idle time.
		DDNA.Instance.Settings.SessionTimeoutSeconds = 0; // disable the session timeout

		// StartSDK must run before the keychain write and before GetUserID below, because
		// DDNA.Instance.UserID is only read after the SDK has started.
		DDNA.Instance.StartSDK(idToUse);

		// The ID is written only on first run, so a value already in the keychain is never
		// overwritten by a newly generated one.
		if (string.IsNullOrEmpty(previousUserId))
		{
			FSG.iOSKeychain.Keychain.SetValue(KeychainKeys.GetDeltaDNAUserIDKeychainKey(), DDNA.Instance.UserID, false);
		}

		// HandleNewSession is attached after StartSDK, so the session opened by StartSDK itself is
		// not reported through it.
		DDNA.Instance.OnNewSession += HandleNewSession;

		// This reads UserID, so it has to follow StartSDK. Crashlytics then gets the same ID the
		// analytics events use.
		CrashlyticsManager.SetDeltaDNAUserID(GetUserID());

		// Setup receives this fully started manager, so the handler can already send events
		// through it.
		_analyticsConnectionHandler = new AnalyticsConnectionHandler();
		_analyticsConnectionHandler.Setup(this);

		// Attribution is sent exactly once: at once if AppsFlyer already has conversion data, or
		// otherwise from the handler, which unsubscribes itself. A missing AppsFlyerManager is
		// only logged, and no attribution is sent in that run.
		if (AppsFlyerManager.Singleton() == null)
		{
			string exceptionMessage = "Can't send attribution data to DeltaDNA because AppsFlyerManager singleton hasn't been initialized!";
			Debug.LogError(exceptionMessage);
			CrashlyticsManager.LogException("AppsFlyerNotInitialized", exceptionMessage);
		}
		else if (AppsFlyerManager.Singleton().receivedConversionData)
		{
			SendConversionDataToDeltaDNA();
		}
		else
		{
			// Only this branch subscribes, and the handler removes itself on its first call, so
			// this path sends attribution at most once per run.
			AppsFlyerManager.Singleton().OnDidReceiveConversionData += HandleDidReceiveConversionData;
		}

		// The advertising ID is requested asynchronously, so its event may arrive after events
		// sent later in Awake or in other startup code.
		SendAdvertisingIdentificationToDeltaDNA();

		_playerCohortManager = new PlayerCohortManager();
		// Init runs last in Awake. Any cohort-related call that happens before this line would
		// find the manager null.
		_playerCohortManager.Init();
	}

	/// <summary>
	/// Pausing counts as the end of a game. The matching gameStarted comes from the SDK's
	/// new-session callback, not from unpausing.
	/// </summary>
	protected void OnApplicationPause(bool paused)
	{
		// Unpausing sends nothing here. The next gameStarted comes only when the SDK reports a new
		// session through HandleNewSession.
		if (paused)
		{
			GameEnded();
		}
	}

	protected void HandleNewSession()
	{
		// Subscribed in Awake after StartSDK, so each new session after startup records
		// gameStarted.
		GameStarted();
	}

	// AppsFlyer attribution manager

	protected void HandleDidReceiveConversionData()
	{
		// The handler unsubscribes before sending, so a second conversion-data callback cannot
		// record a duplicate attribution.
		AppsFlyerManager.Singleton().OnDidReceiveConversionData -= HandleDidReceiveConversionData;
		SendConversionDataToDeltaDNA();
	}

	protected void SendConversionDataToDeltaDNA()
	{
		// A fresh converter is built for each call and handed the conversion data AppsFlyerManager
		// has stored. This class keeps no reference to it.
		AppsFlyerToDDNAConverter converter = new AppsFlyerToDDNAConverter();
		converter.AppsFlyerAttribution(AppsFlyerManager.Singleton().conversionData);
	}

	protected void SendAdvertisingIdentificationToDeltaDNA()
	{
		// This callback still builds and sends the event when error is non-empty, so a failed
		// lookup is reported as an advertisingIdentification event as well as being logged.
		Action<string, bool, string> callback = (adID, trackingEnabled, error) =>
		{
			// When tracking is disabled an empty ID is reported, even if the platform returned
			// one.
			string adIdToReport = string.Empty;

			if (trackingEnabled)
			{
				adIdToReport = adID;
			}

			if (!string.IsNullOrEmpty(error))
			{
				Debug.LogError("RequestAdvertisingIdentifierAsync error: " + error);
				CrashlyticsManager.LogException("RequestAdvertisingIdentifierAsync error", error);
			}

			// The tracking flag is sent as the text "Enabled" or "Disabled", not as a boolean.
			string trackEnabledString;
			if (trackingEnabled)
			{
				trackEnabledString = "Enabled";
			}

			else
			{
				trackEnabledString = "Disabled";
			}
			
			GameEvent gameEvent = new GameEvent("advertisingIdentification").
				AddParam(ADVERTISING_TRACKING_ENABLED, trackEnabledString).
				AddParam(ADVERTISING_ID, adIdToReport);

			SendGameEvent(gameEvent);
		};

		// A false return means the platform never invokes the callback, so in that case no
		// advertisingIdentification event is sent at all.
		bool requestOccurred = Application.RequestAdvertisingIdentifierAsync(new Application.AdvertisingIdentifierCallback(callback));

		// When the request is not supported, only a Crashlytics exception records that, tagged
		// with the current platform name.
		if (!requestOccurred)
		{
			CrashlyticsManager.LogException("AdvertisingID Unsupported", "AdvertisingID is not supported on " + Application.platform.ToString());
		}
	}

	// Notifications

	protected void HandleDidLaunchWithPushNotification(string payload)
	{
		// Once the launch notification is marked processed it is never replaced, so a later launch
		// callback hands subscribers the same processed object and it is not handled twice.
		if (!_launchPushNotification.processed)
		{
			// The launch object is built with true as its second argument, while the
			// received-notification handler uses false.
			_launchPushNotification = new AnalyticsPushNotification(payload, true);
		}
		// Subscribers are invoked even when the stored notification was already processed, so they
		// need to check processed themselves.
		OnLaunchedFromPushNotification.Invoke(_launchPushNotification);
	}

	protected void HandleDidReceivePushNotification(string payload)
	{
		AnalyticsPushNotification pushNotification = new AnalyticsPushNotification(payload, false);
		// Each received notification gets a new object that is passed to subscribers and not kept
		// here, so it has no link to the launch notification.
		OnReceivedPushNotification.Invoke(pushNotification);
	}

	protected void HandleDidRegisterForPushNotifications(string deviceToken)
	{
		OnDidRegisterForPushNotifications.Invoke(deviceToken);
	}

	protected void HandleDidFailToRegisterForPushNotifications(string errorString)
	{
		OnDidFailToRegisterForPushNotifications.Invoke(errorString);
	}

	public bool LaunchedWithPushNotification()
	{
		if (_launchPushNotification == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the processed flag of the stored launch notification. The error branch is reached
	/// only if the field is still null, which means before Awake.
	/// </summary>
	public bool LaunchPushNotificationProcessed()
	{
		if (LaunchedWithPushNotification())
		{
			return _launchPushNotification.processed;
		}

		Debug.LogError("Launched with no push notification");
		return false;
	}

	/// <summary>
	/// Marking the notification processed stops HandleDidLaunchWithPushNotification from replacing
	/// it with a later payload.
	/// </summary>
	public void MarkLaunchPushNotificationAsProcessed()
	{
		if (LaunchedWithPushNotification())
		{
			_launchPushNotification.MarkAsProcessed();
		}

		else
		{
			Debug.LogError("Launched with no push notification");
		}
	}

	/// <summary>
	/// Looks up the key in the stored launch notification's payload. It returns null, with an error
	/// log, only before Awake. After Awake the result comes from GetPayloadValue, even on the empty
	/// placeholder.
	/// </summary>
	public object GetPushNotificationValue(string key)
	{
		if (LaunchedWithPushNotification())
		{
			return _launchPushNotification.GetPayloadValue(key);
		}

		Debug.LogError("Launched with no push notification");

		return null;
	}

	public void ConnectionAttempted(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption connectedDevice)
	{
		// Unlike connectionResolved, this event carries no game ID and gets its Photon fields
		// inline, not from AddPhotonParamsToEvent.
		GameEvent gameEvent = new GameEvent("connectionAttempted");

		gameEvent.AddParam(CONNECTION_TYPE, connectionType.ToString());

		// With no device selected the platform parameter is still sent, as an empty string.
		string connectedDevicePlatform = string.Empty;

		if (connectedDevice != null)
		{
			connectedDevicePlatform = connectedDevice.productType.ToString();
		}

		gameEvent.AddParam(CONNECTED_DEVICE_PLATFORM, connectedDevicePlatform);

		// The room code is sent for every Photon connection, but the server region is added only
		// when this device is the Host.
		if (connectionType == SOLBEZOConnectionType.PUN)
		{
			// This branch is chosen from the connectionType argument, while AddPhotonParamsToEvent
			// checks the currently active connection type. The room code here is also added
			// without the null check that helper makes.
			gameEvent.AddParam(PHOTON_ROOM_CODE, SOLBEZO.GetRoomCode());

			// Room status = Host-only data
			SOLBEZODeviceRole roleUsingNetworking = GCNPUNManager.Singleton().TargetRole;
			if (roleUsingNetworking == SOLBEZODeviceRole.Display)
			{
				gameEvent.AddParam(SERVER_REGION, GCNPUNManager.Singleton().ServerRegionStr);
			}
		}

		SendGameEvent(gameEvent);
	}

	public void ConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption connectedDevice, string deviceRole, NetworkErrorPreset networkError)
	{
		// No connectionID is passed, so the default empty string keeps the connectionID parameter
		// out of failure events.
		ConnectionResolved(false, connectionType, connectedDevice, deviceRole, networkError);
	}

	public void ConnectionSucceeded(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption connectedDevice, string deviceRole, string connectionID)
	{
		// A null networkError keeps failureCode and connectionFailureType out of success events.
		ConnectionResolved(true, connectionType, connectedDevice, deviceRole, null, connectionID);
	}

	/// <summary>
	/// Each optional field is added only when it has a value: the failure fields when networkError
	/// is not null, and the ID, role and model when they are not empty. Passing string.Empty leaves
	/// the parameter out entirely; it is not sent as a blank value.
	/// </summary>
	protected void ConnectionResolved(bool connectionSucceeded, SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption connectedDevice, string deviceRole, NetworkErrorPreset networkError = null, string connectionID = "")
	{
		// Both strings start empty. The platform is always sent, even when empty, while the model
		// is sent only when the device has a cached one.
		string deviceConnectedTo = string.Empty;
		string connectedDeviceModel = string.Empty;
		if (connectedDevice != null)
		{
			deviceConnectedTo = connectedDevice.productType.ToString();

			if (connectedDevice.hasCachedDeviceModel)
			{
				connectedDeviceModel = connectedDevice.cachedDeviceModel;
			}
		}

		GameEvent gameEvent = new GameEvent("connectionResolved").
			AddParam(CONNECTION_SUCCEEDED, connectionSucceeded).
			AddParam(CONNECTION_TYPE, connectionType.ToString()).
			AddParam(CONNECTED_DEVICE_PLATFORM, deviceConnectedTo).
			AddParam(NETWORKING_TYPE_AVAILABLE, IsNetworkingTypeAvailable(connectionType)).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false));

		// Photon fields are added after the base fields and before the optional ones. They depend
		// only on the active connection, not on connectionType.
		AddPhotonParamsToEvent(gameEvent);

		if (networkError != null)
		{
			gameEvent.AddParam(FAILURE_CODE, networkError.errorCode);
			gameEvent.AddParam(CONNECTION_FAILURE_TYPE, networkError.errorType);
		}

		// These checks compare only with string.Empty, so a null connectionID or deviceRole passes
		// them and is still added.
		if (connectionID != string.Empty)
		{
			gameEvent.AddParam(CONNECTION_ID, connectionID);
		}

		if (deviceRole != string.Empty)
		{
			gameEvent.AddParam(DEVICE_ROLE, deviceRole);
		}

		if (connectedDeviceModel != string.Empty)
		{
			gameEvent.AddParam(CONNECTED_DEVICE_MODEL, connectedDeviceModel);
		}

		SendGameEvent(gameEvent);
	}

	public void NewGameID(string gameID)
	{
		// The cohort manager is updated before the event is built, so totalGameIDCount on the next
		// line already reflects this new game ID.
		_playerCohortManager.NewGameID();

		GameEvent gameEvent = new GameEvent("newGameID").
			AddParam(GAME_ID, gameID).
			AddParam(TOTAL_GAME_ID_COUNT, _playerCohortManager.totalGameIDCount);

		AddPhotonParamsToEvent(gameEvent);

		SendGameEvent(gameEvent);
	}

	public void PlayerCohortChanged()
	{
		// The cohort is sent as its ToString text, and the three counters give the totals at the
		// moment of the change.
		GameEvent gameEvent = new GameEvent("playerCohortChanged").
			AddParam(PLAYER_COHORT, _playerCohortManager.playerCohort.ToString()).
			AddParam(TOTAL_GAME_ID_COUNT, _playerCohortManager.totalGameIDCount).
			AddParam(TOTAL_ROUNDS_FINISHED, _playerCohortManager.totalRoundsFinished).
			AddParam(QUALIFIED_GAME_ID_COUNT, _playerCohortManager.qualifiedGameIDCount);
		
		AddPhotonParamsToEvent(gameEvent);

		// Unlike the other game-ID reads in this class, this one is null-checked, so the event is
		// still sent without a game ID when GameIDManager is not available.
		if (GameIDManager.Singleton() != null)
		{
			gameEvent.AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false));
		}

		SendGameEvent(gameEvent);
	}

	public void EnterScreen(AnalyticsManager.ScreenName screenName, string deviceRole, bool allowGuesserToSendEvents = false)
	{
		// Guesser (Display) devices are filtered out unless allowGuesserToSendEvents is set. The
		// upload and the time save below run on every call, even when no event is sent.
		if (allowGuesserToSendEvents || (!allowGuesserToSendEvents && IsNotGuesser(deviceRole)))
		{
			GameEvent gameEvent = new GameEvent("enterScreen").
				AddParam(SCREEN_NAME, screenName.ToString()).
				AddParam(DEVICE_ROLE, deviceRole);

			// The game ID is added only while the network layer is active. The other events in
			// this class add it unconditionally.
			if (SOLBEZO.IsNetworkLayerActive())
			{
				gameEvent.AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false));
			}

			AddActivePassInfoToEvent(gameEvent);

			AddPhotonParamsToEvent(gameEvent);

			SendGameEvent(gameEvent);
		}

		DDNA.Instance.Upload();
		GlobalDataManager.Singleton().SerializeCurrentTime();
	}

	protected void AddActivePassInfoToEvent(GameEvent gameEvent)
	{
		// Without a PassManager no pass fields are sent at all, not even activePass false.
		if (PassManager.Singleton() != null)
		{
			PassManager passManager = PassManager.Singleton();

			gameEvent.AddParam(ACTIVE_PASS, passManager.HasLocalPass());

			// The paired-device pass flag is added only while networked and without a local
			// secondary display.
			if (SOLBEZO.IsNetworkLayerActive() && !SOLBEZO.HasLocalSecondaryDisplay())
			{
				// The paired pass is reported as a boolean, true for any pass type other than
				// PassType.None.
				bool hasPairedDevicePass = PassManager.Singleton().GetPairedDevicePassType() != PassType.None;
				gameEvent.AddParam(PAIRED_DEVICE_ACTIVE_PASS, hasPairedDevicePass);
			}
		}
	}

	/// <summary>
	/// All ButtonTap overloads end up in the string/screen version. ScreenName.none means no
	/// screenName parameter is sent, and a null sku leaves out the sku parameter.
	/// </summary>
	public void ButtonTap(AnalyticsManager.ButtonName buttonName, SOLBEZODeviceRole deviceRole, string sku = null)
	{
		ButtonTap(buttonName, AnalyticsManager.ScreenName.none, deviceRole, sku);
	}

	public void ButtonTap(AnalyticsManager.ButtonName buttonName, AnalyticsManager.ScreenName screenName, SOLBEZODeviceRole deviceRole, string sku = null)
	{
		// The enum name becomes the button string, for example ButtonName.codeSubmit is sent as
		// "codeSubmit".
		ButtonTap(buttonName.ToString(), screenName, deviceRole, sku);
	}

	public void ButtonTap(string buttonName, SOLBEZODeviceRole deviceRole, string sku = null)
	{
		ButtonTap(buttonName, AnalyticsManager.ScreenName.none, deviceRole, sku);
	}

	public void ButtonTap(string buttonName, AnalyticsManager.ScreenName screenName, SOLBEZODeviceRole deviceRole, string sku = null)
	{
		// buttonName and deviceRole are always sent. screenName and sku are optional, as handled
		// below.
		GameEvent gameEvent = new GameEvent("buttonTap").
			AddParam(BUTTON_NAME, buttonName).
			AddParam(DEVICE_ROLE, deviceRole.ToString());

		if (screenName != AnalyticsManager.ScreenName.none)
		{
			gameEvent.AddParam(SCREEN_NAME, screenName.ToString());
		}

		if (sku != null)
		{
			gameEvent.AddParam(SKU, sku);
		}

		SendGameEvent(gameEvent);
	}

	public void ReceiptValidated(string sku, bool receiptValidated, string purchaseFailureReason, string transactionId = null, DateTime? receiptStartDate = null, DateTime? receiptEndDate = null, string discountCode = null)
	{
		// RECEIPT_VALIDATED is used both as the event name and as the name of its boolean
		// parameter.
		GameEvent gameEvent = new GameEvent(RECEIPT_VALIDATED).
			AddParam(SKU, sku).
			AddParam(RECEIPT_VALIDATED, receiptValidated);

		// A failure reason is reported only for a failed validation, and never for a null reason.
		if (!receiptValidated && purchaseFailureReason != null)
		{
			gameEvent.AddParam(PURCHASE_FAILURE_REASON, purchaseFailureReason);
		}

		if (transactionId != null)
		{
			gameEvent.AddParam(TRANSACTION_ID, transactionId);
		}

		if (receiptStartDate != null)
		{
			// The nullable value is unwrapped only after the null check, and AsDeltaDNATimestamp
			// formats it for the SDK.
			DateTime startDate = (DateTime)receiptStartDate;
			gameEvent.AddParam(RECEIPT_START_DATE, startDate.AsDeltaDNATimestamp());
		}

		if (receiptEndDate != null)
		{
			DateTime endDate = (DateTime)receiptEndDate;
			gameEvent.AddParam(RECEIPT_END_DATE, endDate.AsDeltaDNATimestamp());
		}

		if (discountCode != null)
		{
			gameEvent.AddParam(DISCOUNT_CODE, discountCode);
		}

		SendGameEvent(gameEvent);
	}

	public void RestorePurchaseValidated(string activeProductId, bool succeeded, string failureReason, string transactionId = null, DateTime? receiptStartDate = null, DateTime? receiptEndDate = null)
	{
		// Here sku is optional and there is no discount code, while ReceiptValidated always sends
		// sku.
		GameEvent gameEvent = new GameEvent("restorePurchaseValidated").AddParam(RECEIPT_VALIDATED, succeeded);

		// The failure reason is added whenever validation failed, without the null check that
		// ReceiptValidated makes on its reason.
		if (!succeeded)
		{
			gameEvent.AddParam(PURCHASE_FAILURE_REASON, failureReason);
		}

		if (activeProductId != null)
		{
			gameEvent.AddParam(SKU, activeProductId);
		}

		if (transactionId != null)
		{
			gameEvent.AddParam(TRANSACTION_ID, transactionId);
		}

		if (receiptStartDate != null)
		{
			DateTime startDate = (DateTime)receiptStartDate;
			gameEvent.AddParam(RECEIPT_START_DATE, startDate.AsDeltaDNATimestamp());
		}

		if (receiptEndDate != null)
		{
			DateTime endDate = (DateTime)receiptEndDate;
			gameEvent.AddParam(RECEIPT_END_DATE, endDate.AsDeltaDNATimestamp());
		}

		SendGameEvent(gameEvent);
	}

	protected bool IsNetworkingTypeAvailable(SOLBEZOConnectionType connectionType)
	{
		// The connection type is first mapped to the networking type it relies on, and that type's
		// availability is what gets reported.
		NetworkingType reliantNetworkingType = SOLBEZO.GetReliantNetworkingType(connectionType);
		bool networkIsAvailable = SOLBEZO.IsNetworkAvailable(reliantNetworkingType);

		return networkIsAvailable;
	}

	public void GameDisconnected(SOLBEZODiscoveredDeviceOption disconnectedDevice, string deviceRole, bool manualDisconnect, bool requestedFromOtherDevice, string connectionID)
	{
		// The literal "null" marks an unknown device, unlike ConnectionResolved, which sends an
		// empty string in that case.
		string connectionType = "null";
		string connectedDevice = "null";

		// These stay false when disconnectedDevice is null, so no model is sent and
		// networkingTypeAvailable is reported as false.
		bool hasCachedDeviceModel = false;

		bool networkingTypeAvailable = false;

		if (disconnectedDevice != null)
		{
			connectionType = disconnectedDevice.connectionType.ToString();
			connectedDevice = disconnectedDevice.productType.ToString();
			hasCachedDeviceModel = disconnectedDevice.hasCachedDeviceModel;
			networkingTypeAvailable = IsNetworkingTypeAvailable(disconnectedDevice.connectionType);
		}

		// connectionID and deviceRole are added with no empty check here, unlike
		// ConnectionResolved.
		GameEvent gameEvent = new GameEvent("gameDisconnected").
			AddParam(CONNECTION_TYPE, connectionType).
			AddParam(CONNECTED_DEVICE_PLATFORM, connectedDevice).
			AddParam(DEVICE_ROLE, deviceRole).
			AddParam(MANUAL_DISCONNECT, manualDisconnect).
			AddParam(NETWORKING_TYPE_AVAILABLE, networkingTypeAvailable).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false)).
			AddParam(CONNECTION_ID, connectionID);

		AddPhotonParamsToEvent(gameEvent);

		if (manualDisconnect)
		{
			// The other-device flag is only meaningful for a manual disconnect, so automatic
			// disconnects leave it out.
			gameEvent.AddParam(MANUAL_DISCONNECT_REQUESTED_FROM_OTHER_DEVICE, requestedFromOtherDevice);
		}

		if (hasCachedDeviceModel)
		{
			// disconnectedDevice is non-null here, because hasCachedDeviceModel can only be true
			// after the null check above.
			gameEvent.AddParam(CONNECTED_DEVICE_MODEL, disconnectedDevice.cachedDeviceModel);
		}

		SendGameEvent(gameEvent);
	}

	public void NetworkError(NetworkErrorPreset networkError)
	{
		// A null preset sends nothing, and the problem is reported only through the error log.
		if (networkError != null)
		{
			GameEvent analyticsGameEvent = new GameEvent("networkError").
				AddParam(CONNECTION_FAILURE_TYPE, networkError.errorType).
				AddParam(FAILURE_CODE, networkError.errorCode).
				AddParam(SILENT_ERROR, networkError.silentMode);
			
			SendGameEvent(analyticsGameEvent);
		}

		else
		{
			Debug.LogError("Attempted to log a network error to analytics but its preset data was null.");
		}
	}

	protected void AddIsVIPPackToGameEvent(GameEvent gameEvent, int packID)
	{
		if (PackAvailabilityManager.Singleton() != null)
		{
			List<int> vipPackIDs = PackAvailabilityManager.Singleton().GetVipPackIDs();
			// Membership is a linear search of the VIP ID list. When PackAvailabilityManager is
			// missing, vipPack is left out entirely and not sent as false.
			gameEvent.AddParam(VIP_PACK, vipPackIDs.Contains(packID));
		}
	}

	public void OpenPack(SOLBEZODeviceRole deviceRole, string packName, int packID)
	{
		// Pack fields are followed by VIP, pass and Photon context, in the same order
		// RoundStarted, PhraseResolved and RoundFinished use.
		GameEvent gameEvent = new GameEvent("openPack").AddParam(DEVICE_ROLE, deviceRole.ToString()).
			AddParam(PACK_NAME, packName).
			AddParam(PACK_ID, packID).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false));

		AddIsVIPPackToGameEvent(gameEvent, packID);

		AddActivePassInfoToEvent(gameEvent);

		AddPhotonParamsToEvent(gameEvent);

		SendGameEvent(gameEvent);
	}

	public void PhraseResolved(bool phraseScored, string phraseName, int phraseDifficulty, string packName, int packID, int phraseID, float phraseDuration, float timeToFirstEmoji, int phraseNumActions, bool phraseCameFromReconstruction, bool isRandomPack)
	{
		// Every parameter is added unconditionally, and the durations are sent as the floats
		// passed in, without conversion.
		GameEvent gameEvent = new GameEvent("phraseResolved").
			AddParam(PHRASE_SCORED, phraseScored).
			AddParam(PHRASE_NAME, phraseName).
			AddParam(PHRASE_DIFFICULTY, phraseDifficulty).
			AddParam(PACK_NAME, packName).
			AddParam(PACK_ID, packID).
			AddParam(PHRASE_ID, phraseID).
			AddParam(PHRASE_DURATION, phraseDuration).
			AddParam(TIME_TO_FIRST_EMOJI, timeToFirstEmoji).
			AddParam(PHRASE_NUM_ACTIONS, phraseNumActions).
			AddParam(PHRASE_CAME_FROM_RECONSTRUCTION, phraseCameFromReconstruction).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false)).
			AddParam(IS_RANDOM_PACK, isRandomPack);

		AddIsVIPPackToGameEvent(gameEvent, packID);

		AddActivePassInfoToEvent(gameEvent);

		AddPhotonParamsToEvent(gameEvent);

		SendGameEvent(gameEvent);
	}

	public void PlayerSelected(bool newPlayer, int playerID, bool retookPhoto, int selfieCount, bool firstTimeActiveInSession, string deviceRole)
	{
		// Unlike EnterScreen, this method has no override flag, so a "Display" role never sends
		// playerSelected.
		if (IsNotGuesser(deviceRole))
		{
			GameEvent gameEvent = new GameEvent("playerSelected").
				AddParam(NEW_PLAYER, newPlayer).
				AddParam(PLAYER_ID, playerID).
				AddParam(RETOOK_PHOTO, retookPhoto).
				AddParam(SELFIE_COUNT, selfieCount).
				AddParam(FIRST_TIME_ACTIVE_IN_SESSION, firstTimeActiveInSession).
				AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false));

			AddActivePassInfoToEvent(gameEvent);

			AddPhotonParamsToEvent(gameEvent);

			SendGameEvent(gameEvent);
		}
	}

	public void RoundFinished(SOLBEZODisplayType displayType, bool manualRoundQuit, string deviceRole, string packName, int packID, int phrasesScored, int phrasesSkipped, bool isRandomPack)
	{
		bool playerCohortChanged = false;
		
		// Cohort progress counts only rounds that finished on an external display without a manual
		// quit. Other rounds still send roundFinished, carrying the unchanged totals.
		if (displayType == SOLBEZODisplayType.Secondary && !manualRoundQuit)
		{
			// The cohort manager reports through the out flag whether this round changed the
			// player's cohort. The flag stays false when this branch is skipped.
			_playerCohortManager.RoundFinished(out playerCohortChanged);

			if (VersusHelpers.PlatformSupportsWeltafenUI())
			{
				Weltafen.VersusManager.Singleton.PostEvent("Complete Round", 1);
			}
		}

		// The totals are read after the cohort update. For example, a Secondary-display round with
		// manualRoundQuit false runs the update above, sends roundFinished, and then sends
		// playerCohortChanged if the flag was set. With manualRoundQuit true, only roundFinished
		// is sent.
		GameEvent gameEvent = new GameEvent("roundFinished").
			AddParam(MANUAL_ROUND_QUIT, manualRoundQuit).
			AddParam(DEVICE_ROLE, deviceRole).
			AddParam(PACK_NAME, packName).
			AddParam(PACK_ID, packID).
			AddParam(PHRASES_SCORED, phrasesScored).
			AddParam(PHRASES_SKIPPED, phrasesSkipped).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false)).
			AddParam(IS_RANDOM_PACK, isRandomPack).
			AddParam(TOTAL_GAME_ID_COUNT, _playerCohortManager.totalGameIDCount).
			AddParam(TOTAL_ROUNDS_FINISHED, _playerCohortManager.totalRoundsFinished).
			AddParam(QUALIFIED_GAME_ID_COUNT, _playerCohortManager.qualifiedGameIDCount);

		AddIsVIPPackToGameEvent(gameEvent, packID);

		AddActivePassInfoToEvent(gameEvent);

		AddPhotonParamsToEvent(gameEvent);

		SendGameEvent(gameEvent);

		// playerCohortChanged is sent after roundFinished, so the round event reaches the service
		// before the cohort change it caused.
		if (playerCohortChanged)
		{
			PlayerCohortChanged();
		}
	}

	public void RoundStarted(string packName, int packID, bool isRandomPack)
	{
		// Unlike RoundFinished, this changes no cohort counters. It only reports the pack being
		// played.
		GameEvent gameEvent = new GameEvent("roundStarted").AddParam(PACK_NAME, packName).
			AddParam(PACK_ID, packID).
			AddParam(GAME_ID, GameIDManager.Singleton().GetGameID(false)).
			AddParam(IS_RANDOM_PACK, isRandomPack);

		AddIsVIPPackToGameEvent(gameEvent, packID);

		AddActivePassInfoToEvent(gameEvent);

		AddPhotonParamsToEvent(gameEvent);

		SendGameEvent(gameEvent);
	}

	public void ServerResponse(int serverResponseTime, string serverRegion)
	{
		// Both values are sent exactly as passed, with no conversion or validation.
		GameEvent gameEvent = new GameEvent("serverResponse").
			AddParam(SERVER_RESPONSE_TIME, serverResponseTime).
			AddParam(SERVER_REGION, serverRegion);

		SendGameEvent(gameEvent);
	}

	public void TakeSelfie()
	{
		GameEvent gameEvent = new GameEvent("takeSelfie");

		SendGameEvent(gameEvent);
	}

	public void SetNewPacksNotificationPreference(bool optedIn)
	{
		string preference;

		// The choice is sent as the text "OptedIn" or "OptedOut", not as a boolean.
		if (optedIn)
		{
			preference = "OptedIn";
		}

		else
		{
			preference = "OptedOut";
		}

		GameEvent gameEvent = new GameEvent("setNewPacksNotificationPreference").
			AddParam(NEW_PACKS_AVAILABLE_NOTIFICATION_PREFERENCE, preference);

		SendGameEvent(gameEvent);

		// Uploads at once, so the new preference is sent without waiting for the next upload.
		DDNA.Instance.Upload();
	}

	public void OpenedNotificationRequestPopup(NotificationOrigin notificationOrigin, NotificationPermission preRequestNotificationPermission)
	{
		// These notification events read the role from SOLBEZO rather than taking it as an
		// argument, so the caller cannot override the guesser filter.
		if (IsNotGuesser(SOLBEZO.GetDeviceRole()))
		{
			GameEvent gameEvent = new GameEvent("openedNotificationRequestPopup").
				AddParam(NOTIFICATION_ORIGIN, notificationOrigin.ToString()).
				AddParam(PRE_REQUEST_NOTIFICATION_PERMISSION, preRequestNotificationPermission.ToString());

			SendGameEvent(gameEvent);
		}
	}

	public void ResolvedNotificationRequestPopup(NotificationOrigin notificationOrigin, bool notificationsAccepted)
	{
		if (IsNotGuesser(SOLBEZO.GetDeviceRole()))
		{
			GameEvent gameEvent = new GameEvent("resolvedNotificationRequestPopup").
				AddParam(NOTIFICATION_ORIGIN, notificationOrigin.ToString()).
				AddParam(NOTIFICATIONS_ACCEPTED, notificationsAccepted);

			SendGameEvent(gameEvent);
		}
	}

	public void ResolvedNativeNotificationDialogue(NotificationOrigin notificationOrigin, bool notificationsAccepted)
	{
		if (IsNotGuesser(SOLBEZO.GetDeviceRole()))
		{
			GameEvent gameEvent = new GameEvent("resolvedNativeNotificationDialogue").
				AddParam(NOTIFICATION_ORIGIN, notificationOrigin.ToString()).
				AddParam(NOTIFICATIONS_ACCEPTED, notificationsAccepted);

			SendGameEvent(gameEvent);
		}
	}

	public void OpenedNotificationFailurePopup(NotificationOrigin notificationOrigin, NotificationPermission preRequestNotificationPermission)
	{
		if (IsNotGuesser(SOLBEZO.GetDeviceRole()))
		{
			GameEvent gameEvent = new GameEvent("openedNotificationFailurePopup").
				AddParam(NOTIFICATION_ORIGIN, notificationOrigin.ToString()).
				AddParam(PRE_REQUEST_NOTIFICATION_PERMISSION, preRequestNotificationPermission.ToString());

			SendGameEvent(gameEvent);
		}
	}

	public void ResolvedNotificationFailurePopup(NotificationOrigin notificationOrigin, NotificationPermission preRequestNotificationPermission, bool notificationPermissionIssueResolved)
	{
		if (IsNotGuesser(SOLBEZO.GetDeviceRole()))
		{
			GameEvent gameEvent = new GameEvent("resolvedNotificationFailurePopup").
				AddParam(NOTIFICATION_ORIGIN, notificationOrigin.ToString()).
				AddParam(PRE_REQUEST_NOTIFICATION_PERMISSION, preRequestNotificationPermission.ToString()).
				AddParam(NOTIFICATION_PERMISSION_ISSUE_RESOLVED, notificationPermissionIssueResolved);

			SendGameEvent(gameEvent);
		}
	}

	public void OpenedAirplayHowToPopup()
	{
		GameEvent gameEvent = new GameEvent("openedAirplayHowToPopup");

		SendGameEvent(gameEvent);
	}

	public void OpenedPackSelectPushNotificationSlideout(bool forcedOpenByGameRounds)
	{
		GameEvent gameEvent = new GameEvent("openedPackSelectPushNotificationSlideout");

		gameEvent.AddParam(PACK_SELECT_PUSH_NOTIFICATION_SLIDEOUT_FORCED_OPEN, forcedOpenByGameRounds);

		SendGameEvent(gameEvent);
	}

	public void ClosedPackSelectPushNotificationSlideout()
	{
		GameEvent gameEvent = new GameEvent("closedPackSelectPushNotificationSlideout");

		SendGameEvent(gameEvent);
	}

	public void ResolvedAirplayHowToPopup()
	{
		string airplayHowToResolution;

		// The active connection type is read again in each branch. Airplay means
		// "ConnectedToAirplay", None means "Closed", and any other type means
		// "HijackedByOtherConnectionType".
		if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Airplay)
		{
			airplayHowToResolution = "ConnectedToAirplay";
		}

		else if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.None)
		{
			airplayHowToResolution = "Closed";
		}

		else
		{
			airplayHowToResolution = "HijackedByOtherConnectionType";
		}

		GameEvent gameEvent = new GameEvent("resolvedAirplayHowToPopup").AddParam(AIRPLAY_HOWTO_RESOLUTION, airplayHowToResolution);

		SendGameEvent(gameEvent);
	}

	public void GameStarted()
	{
		// The locale is always sent, while the two push identifiers below are added only when the
		// SDK has a non-empty value.
		GameEvent gameEvent = new GameEvent("gameStarted").AddParam(USER_LOCALE, ClientInfo.Locale);

		if (!string.IsNullOrEmpty(DDNA.Instance.PushNotificationToken))
		{
			gameEvent.AddParam(PUSH_NOTIFICATION_TOKEN, DDNA.Instance.PushNotificationToken);
		}

		if (!string.IsNullOrEmpty(DDNA.Instance.AndroidRegistrationID))
		{
			gameEvent.AddParam(ANDROID_REGISTRATION_ID, DDNA.Instance.AndroidRegistrationID);
		}

		// This is always true, including for the first session after launch, because gameStarted
		// is sent only from the new-session handler.
		gameEvent.AddParam(RESUME_FROM_BACKGROUND, true);

		// This reads the tracker created in Awake, so the same installId appears in gameStarted
		// and gameEnded.
		gameEvent.AddParam(INSTALL_ID, _installTracker.installId);

		SendGameEvent(gameEvent);
	}

	public void GameEnded()
	{
		GameEvent gameEvent = new GameEvent("gameEnded");

		gameEvent.AddParam(INSTALL_ID, _installTracker.installId);

		SendGameEvent(gameEvent);

		// Uploads right after recording, so gameEnded and anything queued before it are pushed
		// when the app pauses.
		DDNA.Instance.Upload();
	}

	protected void AddPhotonParamsToEvent(GameEvent gameEvent)
	{
		// Nothing is added unless the active connection is Photon, so events sent over other
		// connections carry no room or region fields.
		if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.PUN)
		{
			string roomCode = SOLBEZO.GetRoomCode();
			// The region enum is read only to test for Unknown, while the string form is what gets
			// sent.
			EPUNRegion serverRegion = GCNPUNManager.Singleton().ServerRegion;

			// Region is only attached together with a room code, and an Unknown region is left
			// out.
			if (roomCode != null)
			{
				gameEvent.AddParam(PHOTON_ROOM_CODE, roomCode);

				if (serverRegion != EPUNRegion.Unknown)
				{
					gameEvent.AddParam(SERVER_REGION, GCNPUNManager.Singleton().ServerRegionStr);
				}
			}
		}
	}

	public void RoomCodeGenerated(string roomCode, string serverRegion)
	{
		// Unlike AddPhotonParamsToEvent, this sends the room code and region exactly as passed,
		// with no null or Unknown checks.
		GameEvent gameEvent = new GameEvent("roomCodeGenerated").
			AddParam(PHOTON_ROOM_CODE, roomCode).
			AddParam(SERVER_REGION, serverRegion);

		SendGameEvent(gameEvent);
	}

	public void WeltafenActivatedChallenge(string challengeStructureId, string challengeInstanceId, string challengeName)
	{
		// Each null argument is replaced with an empty string, so these parameters are always
		// present on the event.
		GameEvent gameEvent = new GameEvent("weltafenActivatedChallenge")
			.AddParam(CHALLENGE_STRUCTURE_ID, challengeStructureId == null ? string.Empty : challengeStructureId)
			.AddParam(CHALLENGE_INSTANCE_ID, challengeInstanceId == null ? string.Empty : challengeInstanceId)
			.AddParam(CHALLENGE_NAME, challengeName == null ? string.Empty : challengeName);
		
		SendGameEvent(gameEvent);
	}

	public void WeltafenChallengeCompleted(string challengeStructureId, string challengeInstanceId, string challengeName, string challengeState, string challengeExpirationTime)
	{
		GameEvent gameEvent = new GameEvent("weltafenChallengeCompleted")
			.AddParam(CHALLENGE_STRUCTURE_ID, challengeStructureId == null ? string.Empty : challengeStructureId)
			.AddParam(CHALLENGE_INSTANCE_ID, challengeInstanceId == null ? string.Empty : challengeInstanceId)
			.AddParam(CHALLENGE_NAME, challengeName == null ? string.Empty : challengeName)
			.AddParam(CHALLENGE_STATE, challengeState == null ? string.Empty : challengeState);

		// If TryParse fails, for example on a null or malformed string, the expiration is left out
		// and the failure is logged, but the completion event is still sent.
		DateTime expirationTime = new DateTime();
		// The overload with no format argument parses using the device's current culture, so the
		// same string can parse differently, or fail, depending on locale settings.
		bool parserSucceeded = DateTime.TryParse(challengeExpirationTime, out expirationTime);
		if (parserSucceeded)
		{
			gameEvent.AddParam(CHALLENGE_EXPIRATION_TIME, expirationTime.AsDeltaDNATimestamp());
		}

		else
		{
			string exceptionMessage = string.Format("Failed to parse the string '{0}' as a valid DateTime.", challengeExpirationTime);
			CrashlyticsManager.LogException("DateTime Parse Error", exceptionMessage);
		}

		SendGameEvent(gameEvent);
	}

	public void WeltafenFulfillPrize(string challengeInstanceId, string prizeId, string prizeName)
	{
		// Nulls become empty strings here as well, so all three parameters are always sent.
		GameEvent gameEvent = new GameEvent("weltafenFulfillPrize")
			.AddParam(CHALLENGE_INSTANCE_ID, challengeInstanceId == null ? string.Empty : challengeInstanceId)
			.AddParam(PRIZE_ID, prizeId == null ? string.Empty : prizeId)
			.AddParam(PRIZE_NAME, prizeName == null ? string.Empty : prizeName);

		SendGameEvent(gameEvent);
	}

	public void WeltafenUserFullySignedIn()
	{
		GameEvent gameEvent = new GameEvent("weltafenUserFullySignedIn");

		SendGameEvent(gameEvent);
	}

	protected bool IsNotGuesser(SOLBEZODeviceRole? deviceRole)
	{
		// A null role counts as not a guesser, so the event is sent.
		if (deviceRole == null)
		{
			return true;
		}
		// Only the Display role counts as a guesser, and every other role value returns true.
		return (SOLBEZODeviceRole.Display == (SOLBEZODeviceRole)deviceRole) ? false : true;
	}

	protected bool IsNotGuesser(string deviceRole)
	{
		// This compares against the enum name, so a role string must match "Display" exactly,
		// including case, to be treated as a guesser.
		return SOLBEZODeviceRole.Display.ToString() != deviceRole;
	}

	public string GetUserID()
	{
		// Meaningful only after StartSDK in Awake. Before that the SDK has not been given its user
		// ID.
		return DDNA.Instance.UserID;
	}

	/// <summary>
	/// The platform is set only for Linux builds and the Steam product types. Every other build
	/// keeps the SDK's default platform.
	/// </summary>
	private static void ConditionallyOverridePlatform(DDNA dDNAInstance)
	{
		// Checked first, so a Linux player or editor never reaches the Steam product-type checks
		// below.
		if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor)
        {
			// A Linux build is reported as X1 or LINUX_CLIENT depending on the build setting, not
			// on the hardware it actually runs on.
			if (LorriNorBuildSettings.Singleton().linuxBuildIsForX1)
            {
				// For example, a Linux build with linuxBuildIsForX1 set is reported as "X1", and
				// otherwise as "LINUX_CLIENT".
				dDNAInstance.Platform = "X1";
			}

            else
            {
				dDNAInstance.Platform = "LINUX_CLIENT";
			}
		}

		else if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.MacSteam)
        {
			// Only the two Steam product types are overridden here. Any other non-Linux build
			// keeps the SDK's own platform value.
			dDNAInstance.Platform = "MAC_STEAM_CLIENT";
        }

		else if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.WindowsSteam)
        {
			dDNAInstance.Platform = "WINDOWS_STEAM_CLIENT";
        }
	}

	// Singleton
	public static AnalyticsManager Singleton()
	{
		// Returns null until some instance's Awake has run, and afterwards whichever instance woke
		// most recently.
		return _singleton;
	}
}
