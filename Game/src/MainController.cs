/*
 * Boots and tears down the app's services and screen flow. Awake sets the frame rate and either
 * initializes at once or, while the Unity splash screen is showing, sets a flag that Update polls
 * until it finishes. Initialize starts three timers, initializes SOLBEZO, and creates managers in
 * a fixed order before the primary ScreenFlowStateMachine so states can use them on Enter.
 * Deinitialize roughly reverses this, exiting state machines before SOLBEZO.Deinitialize. Once
 * initialized, Update ticks SOLBEZO, notifications, competitive mode, both state machines and
 * OnUpdate every frame. The connect handler subscribes the disconnect handlers, and each
 * disconnect handler removes both and moves the primary screen flow on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Weltafen;
using Object = UnityEngine.Object;

// Add controller scripts as child objects to this game object in the prototype scene that "act" on it.

public class MainController : MonoBehaviour
{
    #region Member Vars

    /// <summary>
    /// These are assigned in the inspector and exposed read-only by the getters below. Awake reads
    /// _deviceModelQualityConfig before anything else, so that config has to be set.
    /// </summary>
    [SerializeField] protected PopupConfig _popupConfig;
    [SerializeField] protected NativePopupConfig _nativePopupConfig;
    [SerializeField] protected PushNotificationConfig _pushNotificationConfig;
    [SerializeField] protected CustomerSupportConfig _customerSupportConfig;
    [SerializeField] protected DeviceModelQualityConfig _deviceModelQualityConfig;
    [SerializeField] protected CompetitiveModeConfig _competitiveModeConfig;
    [SerializeField] protected CasualModeConfig _casualModeConfig;
    [SerializeField] protected PassConfig _passConfig;
    [SerializeField] protected PackAvailabilityConfig _packAvailabilityConfig;
    [SerializeField] protected IAPErrorConfig _iapErrorConfig;
    [SerializeField] protected GameUILoader _gameUILoader;
    [SerializeField] protected NetworkErrorData _networkErrorData;
    [SerializeField] protected MailingListConfig _mailingListConfig;
    [SerializeField] protected IAPPricingMap _pricingMap;
    [SerializeField] protected VsUI _vsUIPrefab;
    [SerializeField] protected Button _awardOneDayPassDebugButtonPrefab;

    /// <summary>
    /// These are created in Initialize. Deinitialize and the disconnect handlers also reach several
    /// of these managers through their own Singleton() accessors rather than through these fields.
    /// </summary>
    protected GameIDManager _gameIDManager;
    protected ConnectionIDManager _connectionIDManager;
    protected PassManager _passManager;
    protected PackAvailabilityManager _packAvailabilityManager;
    /// <summary>
    /// The primary machine lives from Initialize to Deinitialize. The secondary exists only between
    /// CreateSecondaryDisplay and DestroySecondaryDisplay, which is why Update null-checks it.
    /// </summary>
    protected ScreenFlowStateMachine _stateMachinePrimaryDisplay;
    protected ScreenFlowStateMachine _stateMachineSecondaryDisplay;

    protected GlobalDataManager _globalDataManager;
    protected TriviaCacheManager _triviaCacheManager;
    protected DifficultyManager _difficultyManager;
    protected ContentTestCacheManager _contentTestCacheManager;
    protected PlayerDataManager _playerDataManager;
    protected CasualModeReconstructionManager _casualModeReconstructionManager;
    protected CultureRegionManager _cultureRegionManager;
    protected AnalyticsManager _analyticsManager;
    protected IOSVolumeManager _iOSVolumeManager;
    protected ModeManager _modeManager;
    protected CompetitiveModeManager _competitiveModeManager;
    protected GCDeviceSettingsUtility _deviceSettingsUtility;
    protected PushNotificationHelper _notificationHelper;
    protected WeltafenCallbackManager _weltafenCallbackManager;

    protected IAPConfig _iapConfig;
    protected IIAPController _iapController;
    protected IAPProxy _iapProxy;
    protected AnalyticsMonetizationHandler _analyticsMonetizationHandler;
    protected InternetAccessibilityTimer _internetAccessibilityTimer;
    protected Cheating.DateAntiCheatTimer _antiCheatTimer;
    protected ServerResponseAnalyticsTimer _serverResponseAnalyticsTimer;
    /// <summary>
    /// Holds the three timers, which Initialize starts and Deinitialize removes.
    /// </summary>
    protected Scheduler _timerScheduler = new Scheduler();

    /// <summary>
    /// Set true only at the end of Initialize. Update, OnApplicationPause and Deinitialize run
    /// their main work only while it is true, so an exception partway through Initialize leaves
    /// Deinitialize doing nothing.
    /// </summary>
    protected bool _initialized = false;
    protected bool _shuttingDown = false;
    /// <summary>
    /// True only while Awake found the splash screen unfinished. Update clears it and calls
    /// Initialize once SplashScreen.isFinished turns true.
    /// </summary>
    protected bool _waitingOnSplashScreen = false;

    protected static MainController _singleton;

    /// <summary>
    /// Starts as a no-op lambda so Update can invoke it without a null check. Subscribers receive
    /// Time.deltaTime.
    /// </summary>
    public Action<float> OnUpdate = (a) => { };

    /// <summary>
    /// Defaults to true. While it is true, SetInitialScreen takes the tutorial-check branch on
    /// every platform, not only on Linux.
    /// </summary>
    public bool _allowLinuxDebugging = true;

    #endregion Member Vars

    #region Getters

    public PopupConfig popupConfig { get { return _popupConfig; } }
    public NativePopupConfig nativePopupConfig { get { return _nativePopupConfig; } }
    public PushNotificationConfig pushNotificationConfig { get { return _pushNotificationConfig; } }
    public CustomerSupportConfig customerSupportConfig { get { return _customerSupportConfig; } }
    public DeviceModelQualityConfig deviceModelQualityConfig { get { return _deviceModelQualityConfig; } }
    public CompetitiveModeConfig competitiveModeConfig { get { return _competitiveModeConfig; } }
    public CasualModeConfig casualModeConfig { get { return _casualModeConfig; } }
    public PassConfig passConfig { get { return _passConfig; } }
    public PackAvailabilityConfig packAvailabilityConfig { get { return _packAvailabilityConfig; } }
    public IAPErrorConfig iapErrorConfig { get { return _iapErrorConfig; } }
    public GameUILoader gameUILoader { get { return _gameUILoader; } }
    public NetworkErrorData networkErrorData { get { return _networkErrorData; } }
    public MailingListConfig mailingListConfig { get { return _mailingListConfig; } }
    public IAPPricingMap pricingMap { get { return _pricingMap; } }
    public WeltafenCallbackManager weltafenCallbackManager { get { return _weltafenCallbackManager; } }

    public InternetAccessibilityTimer internetAccessibilityTimer { get { return _internetAccessibilityTimer; } }

    /// <summary>
    /// Awake resets this to false. OnApplicationQuit and OnDestroy set it true before tearing down.
    /// </summary>
    public bool shuttingDown { get { return _shuttingDown; } }

    #endregion Getters

    #region Unity Functions

    protected void Awake()
    {
        Application.targetFrameRate = _deviceModelQualityConfig.GetNormalFramerateForMyDevice();
        _shuttingDown = false;

        // We free the splash screen after the game is fully loaded
        if (SplashScreen.isFinished)
        { 
            Initialize();
        }
        else
        {
            _waitingOnSplashScreen = true;
        }

    }

    protected void Update()
    {
        if (_initialized)
        {
            // Order within a frame: SOLBEZO, notifications, competitive mode, the primary machine,
            // the secondary machine, then OnUpdate subscribers.
            var dt = Time.deltaTime;
            SOLBEZO.Update(dt);
            _notificationHelper.Update(dt);
            _competitiveModeManager.Update(dt);
            
            _stateMachinePrimaryDisplay.Update(dt);
            if (_stateMachineSecondaryDisplay != null)
            {
                _stateMachineSecondaryDisplay.Update(dt);
            }

            OnUpdate(dt);
        }
        else
        {
            if (_waitingOnSplashScreen && SplashScreen.isFinished)
            {
                // We've done waiting on the splash screen, so we can initialize now
                _waitingOnSplashScreen = false;
                Initialize();
            }
        }
        
        // Check to see if we need to toggle cameras
        if (DebugConfig.Singleton().GetToggleScreenWithT())
        {
            // The camera toggle runs whether or not initialization has finished, whenever
            // DebugConfig enables toggling with T.
            CameraHelper.UpdateCameraToggler();
        }

        // Android back button
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // This also runs regardless of _initialized.
            HandleAndroidBackButtonPress();
        }
    }

    protected void OnApplicationQuit()
    {
        // Competitive data is saved before Deinitialize tears the managers down. The call
        // null-checks the manager because a quit can arrive before Initialize has created it.
        TryToSaveCompetitiveModeData();
        _shuttingDown = true;
        // Quit and destroy both call Deinitialize; because it checks _initialized and clears it at
        // the end, the second call does nothing.
        Deinitialize();
    }

    protected void OnDestroy()
    {
        _shuttingDown = true;
        Deinitialize();
    }

    #endregion Unity Functions

    #region Initialization

    protected void Initialize()
    {
        if (_initialized == false)
        {
            // The singleton is assigned only here, so Singleton() returns null while the app is
            // still waiting on the splash screen.
            _singleton = this;

            // Prevent the screen from sleeping
            Screen.sleepTimeout = -1;

            _internetAccessibilityTimer = new InternetAccessibilityTimer();
            _antiCheatTimer = new Cheating.DateAntiCheatTimer();
            _serverResponseAnalyticsTimer = new ServerResponseAnalyticsTimer();

            // Timers start before SOLBEZO.Initialize, so they run even if later setup fails.
            _timerScheduler.StartTimer(_internetAccessibilityTimer);
            _timerScheduler.StartTimer(_antiCheatTimer);
            _timerScheduler.StartTimer(_serverResponseAnalyticsTimer);

            // NOTE: This must be done first, otherwise all adapters will be null
            //  Additionally, this is tied to the scene being reloaded very shortly after it's ran
            SOLBEZO.Initialize();

            _gameUILoader.Init();

            _analyticsManager = AnalyticsManager.Singleton();

            // GCDeviceSettingsUtility must be called before the state machines are started, as it has important information for the resolution match
            _deviceSettingsUtility = new GCDeviceSettingsUtility();
            // Must finish before the primary state machine is constructed further down.
            _deviceSettingsUtility.Initialize();
            
            _notificationHelper = new PushNotificationHelper();

            // Managers must be initialized before _stateMachine, as the states may depend on the managers in their Enter calls
            _cultureRegionManager = new CultureRegionManager();
            _cultureRegionManager.Initialize();

            _globalDataManager = new GlobalDataManager();
            _globalDataManager.Init();

            _gameIDManager = new GameIDManager();
            _gameIDManager.Init();

            _connectionIDManager = new ConnectionIDManager();
            _connectionIDManager.Init();

            _iapConfig = new IAPConfig(_pricingMap);
            // Premium-download products get a controller built without the IAP config. All other
            // products use UnityIAPController with _iapConfig, which is built from the pricing
            // map.
            _iapController = SOLBEZO.IsPremiumDownloadProduct() ? new PremiumDownloadIAPController() : new UnityIAPController(_iapConfig);
            // The field takes whatever Init returns. PassManager and PackAvailabilityManager
            // follow the same chained pattern.
            _iapProxy = new IAPProxy(_iapController).Init();

            _analyticsMonetizationHandler = new AnalyticsMonetizationHandler();
            _analyticsMonetizationHandler.Setup(_analyticsManager, _iapProxy);

            _passManager = new PassManager().Init();
            _packAvailabilityManager = new PackAvailabilityManager().Init();

            _triviaCacheManager = new TriviaCacheManager();
            _triviaCacheManager.Init();

            // The content test cache exists only in debug mode, and Deinitialize checks the same
            // condition before cleaning it up.
            if (DebugConfig.IsDebugMode())
            {
                _contentTestCacheManager = new ContentTestCacheManager();
                _contentTestCacheManager.Init();
            }

            _difficultyManager = new DifficultyManager();
            _difficultyManager.Init();
            _playerDataManager = new PlayerDataManager();
            _playerDataManager.Init();
            
            _modeManager = new ModeManager();
            _modeManager.Init();

            _stateMachinePrimaryDisplay = new ScreenFlowStateMachine(SOLBEZODisplayType.Primary, SOLBEZO.productCategory);
            // Chooses the first screen right after construction, before the camera is assigned and
            // before the casual and competitive managers exist.
            SetInitialScreen();

            _stateMachinePrimaryDisplay.uiManager.SetCamera(Camera.main);

            _casualModeReconstructionManager = new CasualModeReconstructionManager();
            _casualModeReconstructionManager.Init();

            _competitiveModeManager = new CompetitiveModeManager();
            _competitiveModeManager.Init();

            // Delete legacy player saves
            PlayerDataSerializer.DeleteLegacyPlayerSaves();

            // This must occur after the _globalDataManager has been initialized or the serializer does not initialize
            _globalDataManager.CompareCurrentTimeToErasureTime();

            // Only connect and cleanup are subscribed at startup; HandleConnected adds the
            // disconnect handlers later.
            SOLBEZO.OnConnected += HandleConnected;
            SOLBEZO.OnDisconnectCleanup += DestroySecondaryDisplay;

            // The Versus UI is set up last and only on platforms that VersusHelpers reports as
            // supported. _weltafenCallbackManager stays null elsewhere.
            if (VersusHelpers.PlatformSupportsWeltafenUI())
            {
                InitWeltafen();
            }

            _initialized = true;
        }
        else
        {
            Debug.LogError("Tried to Initialize MainController while already initialized.");
        }
    }

    protected void Deinitialize()
    {
        if (_initialized)
        {
            // This MUST occur before the _globalDataManager is deinitialized... otherwise, all the time trackers will not be serialized    
            _globalDataManager.Deinitialize();

            // These cleanups go through each class's singleton and are null-checked individually.
            if (TriviaCacheManager.Singleton() != null) { TriviaCacheManager.Singleton().Cleanup(); }
            if (DifficultyManager.Singleton() != null) { DifficultyManager.Singleton().Cleanup(); }
            if (DebugConfig.IsDebugMode() && ContentTestCacheManager.Singleton() != null) { ContentTestCacheManager.Singleton().Cleanup(); }

            // Cleanup the state machine BEFORE destroying the SOLBEZO as that removes lifecycle/connectivity listeners that are Deinitialized in the state machine's exit
            _stateMachinePrimaryDisplay.ExitStates();
            _stateMachinePrimaryDisplay = null;

            // Also resets the secondary UIManager, even if no secondary machine was ever created.
            DestroySecondaryDisplay();

            _cultureRegionManager.Deinitialize();
            _notificationHelper = null;

            SOLBEZO.OnConnected -= HandleConnected;
            // Removed unconditionally because HandleConnected may have added them with no
            // disconnect afterwards.
            SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
            SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;
            SOLBEZO.OnDisconnectCleanup -= DestroySecondaryDisplay;
            // SOLBEZO is torn down only after both state machines have exited, per the ordering rule
            // above.
            SOLBEZO.Deinitialize();

            _playerDataManager.Deinitialize();
            _deviceSettingsUtility.Deinitialize();
            _deviceSettingsUtility = null;

            // The timers started in Initialize are removed only after SOLBEZO and the managers are
            // down.
            _timerScheduler.RemoveTimer(_antiCheatTimer);
            _timerScheduler.RemoveTimer(_internetAccessibilityTimer);
            _timerScheduler.RemoveTimer(_serverResponseAnalyticsTimer);

            // _initialized is cleared only after every step above has run.
            _passManager.Deinit();

            _initialized = false;
        }
    }

    protected void SetInitialScreen()
    {
        if (Application.platform == RuntimePlatform.LinuxEditor || Application.platform == RuntimePlatform.LinuxPlayer || _allowLinuxDebugging)
        {
            // The tutorial counts as watched if either of the two stored bool prefs is true.
            var hasWatchedTutorial = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.ComcastX1HasWatchedTutorial).LoadValue() || GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.TutorialVideoWatched).LoadValue();
            if (!hasWatchedTutorial)
            {
                // For example, if both prefs load false, the primary machine starts on the
                // tutorial video popup, which is told to go to the connection screen when
                // finished. If either is true, it starts on the connection screen.
                _stateMachinePrimaryDisplay.SetState(new ScreenFlowStateVideoPlayerPopup(goToConnectionScreenWhenFinished: true));
            }
            else
            {
                _stateMachinePrimaryDisplay.SetState(new ScreenFlowStateConnection());
            }
        }
        else
        {
            _stateMachinePrimaryDisplay.SetState(new ScreenFlowStateConnection());
        }
    }

    /// <summary>
    /// Only one secondary machine can exist at a time. A second call logs an error and leaves the
    /// existing machine and its camera untouched.
    /// </summary>
    public void CreateSecondaryDisplay(Camera camera, SOLBEZOProductCategory productCategory)
    {
        if (_stateMachineSecondaryDisplay == null)
        {
            _stateMachineSecondaryDisplay = new ScreenFlowStateMachine(SOLBEZODisplayType.Secondary, productCategory, SOLBEZODeviceRole.Display);
            _stateMachineSecondaryDisplay.uiManager.SetCamera(camera);
        }
        else
        {
            Debug.LogError("_stateMachineSecondaryDisplay already has a value. Must clean it up before spawning another one!");
        }
    }

    // This is idempotent
    public void DestroySecondaryDisplay()
    {
        if (_stateMachineSecondaryDisplay != null)
        {
            // Cleanup the state machine BEFORE destroying the SOLBEZO as that removes lifecycle/connectivity listeners that are Deinitialized in the state machine's exit
            _stateMachineSecondaryDisplay.ExitStates();
            _stateMachineSecondaryDisplay = null;
        }

        // Because this reset runs whether or not a machine existed, repeated calls end in the same
        // state.
        if (UIManager.Doubleton(SOLBEZODisplayType.Secondary) != null)
        {
            // Try to reset the UI manager
            UIManager.Doubleton(SOLBEZODisplayType.Secondary).Deinitialize();
        }
    }

    #endregion Initialization

    #region Services & Notifications

    private void HandleAndroidBackButtonPress()
    {
        // This isn't an ideal approach, but the alternative would be rewriting all close buttons to have a property for overriding
        // the back button and that's not worth the time
        var closeButtons = FindObjectsOfType<CloseButton>();
        // If any CloseButton is active and enabled, this method does nothing further.
        var hasActiveButton = closeButtons.Any(p => p.isActiveAndEnabled);

        if (!hasActiveButton)
        {
            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var intent = new AndroidJavaObject("android.content.Intent", new object[] { "android.content.Intent.ACTION_MAIN" }))
            {
                // Otherwise the current activity is moved to the back through Android's
                // moveTaskToBack(true), which backgrounds the app without finishing it.
                currentActivity.Call<bool>("moveTaskToBack", true);
            }    
        }
    }

    private void HandleConnected(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption)
    {
        // Disconnect handlers are attached per connection. Either disconnect handler removes both
        // of them.
        SOLBEZO.OnUnexpectedDisconnect += HandleUnexpectedDisconnect;
        SOLBEZO.OnManualDisconnect += HandleManualDisconnect;
    }

    private void HandleManualDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole deviceRole, bool requestedfromOtherDevice)
    {
        SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
        SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;

        // Only a disconnect requested from the other device sends the primary machine back to the
        // connection screen. A local manual disconnect changes no screen here.
        if (requestedfromOtherDevice)
        {
            ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetState(new ScreenFlowStateConnection());
        }
    } 

    private void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole)
    {
        // In competitive mode, the competitive manager handles the disconnect before the
        // reconnecting screen appears.
        if (ModeManager.Singleton().currentMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().HandleUnexpectedDisconnect(deviceOption, deviceRole);
        }

        SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
        SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;

        // PushState keeps the current screen underneath the reconnecting screen, unlike the
        // SetState used after a remote manual disconnect.
        ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(new ScreenFlowStateReconnecting(deviceOption));
    }

    protected void OnApplicationPause(bool paused)
    {
        if (_initialized)
        {
            if (paused)
            {
                // On suspend, SOLBEZO is notified first and competitive data is saved afterwards.
                SOLBEZO.AppSuspended();
                TryToSaveCompetitiveModeData();
            }
            else
            {
                // We don't call this in the init because most scenes reinit this manager and we want it available before the app really loads
                GameIDManager.Singleton().ClearGameIDIfExpired();
                
                // NOTE: This is called AFTER the state machine has been resumed (since suspended) since this can flip the state of the app to Connect, thereby adding it in the state machine
                SOLBEZO.AppResumed();
                // The notification helper resumes only after SOLBEZO has handled the resume.
                _notificationHelper.AppResumed();
            }
        }  
    }

    protected void TryToSaveCompetitiveModeData()
    {
        if (_competitiveModeManager != null)
        {
            _competitiveModeManager.SaveData();
        }
    }

    private void InitWeltafen()
    {
        // The clone is renamed to the prefab's name, dropping the "(Clone)" suffix Unity adds.
        var vsUI = Instantiate(_vsUIPrefab);
        vsUI.name = _vsUIPrefab.name;

        _weltafenCallbackManager = new WeltafenCallbackManager();

        // VsSettings receives a null achievements array along with the analytics user ID.
        string[] unlockRequiredAchievements = null;
        string userId = AnalyticsManager.Singleton().GetUserID();
        VsSettings vsSettings = new VsSettings(unlockRequiredAchievements, userId);
        VersusManager.Singleton.Init(vsSettings);

        // These registrations come after VersusManager.Init and route Versus challenge, prize,
        // login and page events to _weltafenCallbackManager.
        VsCallbackManager.Singleton.Set(VsChallengeCallbacks.StartChallenge, _weltafenCallbackManager.HandleActivatedChallenge);
        VsCallbackManager.Singleton.Set(VsChallengeCallbacks.OnWonChallenges, _weltafenCallbackManager.HandleChallengeCompleted);
        VsCallbackManager.Singleton.SetFulfillPrizeCallback(_weltafenCallbackManager.HandleFulfillPrize);
        VsCallbackManager.Singleton.Set(VsDataLayerAction.Login, TrySucceedFail.Succeed, _weltafenCallbackManager.HandleFullySignedIn);
        VsCallbackManager.Singleton.Set(VsUIPage.ChallengeWon, EnterOrExit.Enter, _weltafenCallbackManager.HandleEnteredChallengeWonPage);
        VsCallbackManager.Singleton.Set(VsUIPage.ChallengeWon, EnterOrExit.Exit, _weltafenCallbackManager.HandleExitedChallengeWonPage);
        VsCallbackManager.Singleton.Set(VsUIPage.ChallengeDetails, EnterOrExit.Enter, _weltafenCallbackManager.HandleEnteredChallengeDetailsPage);
        VsCallbackManager.Singleton.Set(VsUIPage.ChallengeStarted, EnterOrExit.Exit, _weltafenCallbackManager.HandleExitedChallengeStartedPage);
    }

    #endregion Services & Notifications

    #region Singleton & Getters

    /// <summary>
    /// Returns null until Initialize runs. Deinitialize does not clear it.
    /// </summary>
    public static MainController Singleton()
    {
        return _singleton;
    }

    #endregion Singleton & Getters
}
