/*
 * Holds debug and testing switches set in the Unity inspector and hands them out only while the
 * build runs in debug mode. Awake registers the instance as the static singleton and fills the
 * process-step array with one true entry per TriviaContentProcessStep value. IsDebugMode needs
 * both that singleton and the isDebugMode flag from LorriNorBuildSettings. Most getters pass their
 * field through ReturnBoolValueIfDebugMode and most setters go through SetVariableIfDebugMode, so
 * outside debug mode they read false and ignore writes. The editor-simulated product and
 * VirtualCast accessors, the fake last-verified date accessors and SetUseFakeLastVerifiedTime read
 * and write without that gate.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugConfig : MonoBehaviour
{
    /// <summary>
    /// Editor simulation choice, hidden from the default inspector but still serialized, and read
    /// and written without any debug-mode check through Get/SetEditorSimulatedVirtualCastType.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected SimulatedVirtualCastType _editorSimulatedVirtualCastType;

    [Header("General")]
    [SerializeField] protected bool _showDebugMenu = false;
    [SerializeField] protected bool _enableDeviceConsole = false;
    [SerializeField] protected bool _showGarbageCollectionButton = false;
    [SerializeField] protected bool _logDifficultyDataToFile = false;

    [Tooltip("While using VirtualCast, press T to toggle which screen is displayed in Unity's game view")]
    [SerializeField] protected bool _toggleScreenWithT = false;
    [SerializeField]
    protected bool _editorFakeNotificationsEnabled = false;

    [Header("Testing")]
    [SerializeField] protected GameplayTestMode _gameplayTestMode;
    [SerializeField] protected bool _playableWorkingContent = false;
    /// <summary>
    /// Not serialized, so it starts false on every run and changes only through SetFastGameplay
    /// while in debug mode.
    /// </summary>
    protected bool _fastGameplay = false;

    [Header("Networking")]
    [SerializeField]
    protected bool _useSplitPorts = false;
    [SerializeField]
    protected bool _editorBluetoothFakeEnabled = true;
    [SerializeField]
    protected bool _enableBluetoothTestTool = false;

    [Header("Player Select")]
    [SerializeField]
    protected bool _debugGuesserPlayerSelectPlayerMenu = false;

    [Header("Audio")]
    [SerializeField]
    protected bool _allowTyperSoundsWhenCasting = false;

    [Header("Input")]
    [SerializeField]
    protected bool _showAppleTVInputDebugInfo = false;

    [Header("Print Logs")]
    [SerializeField]
    protected bool _logGameplayStateMachine = false;
    [SerializeField]
    protected bool _logScreenFlowStateMachine = false;
    [SerializeField]
    protected bool _logNetworkStateMachine = false;
    [SerializeField]
    protected bool _logReconstructionStateMachine = false;
    [SerializeField]
    protected bool _logAnalyticsEventData = false;
    [SerializeField]
    protected bool _logGameIDInfo = false;
    [SerializeField]
    protected bool _logPermanentlySeenPhrasesInfo = false;
    [SerializeField]
    protected bool _logMonetizationSystems = false;
    [SerializeField]
    protected bool _logDeepMonetizationSystems = false;
    [SerializeField]
    protected bool _logFreePackAvailabilityTimeChecks = false;

    [Header("Game ID Debugging")]
    [SerializeField]
    protected bool _enableGameIDDebuggingWidget = false;

    [Header("Monetization")]
    [SerializeField]
    protected bool _enableMonetizationDebugMenu = false;
    [SerializeField]
    protected bool _deletePassDataOnStart = false;
    [SerializeField]
    protected bool _enableMonetizationTestingShortcuts = false;
    [Header("Fake Last Verified Time (Enter Values As Local Time)")]
    [SerializeField]
    protected bool _useFakeLastVerifiedTime = false;
    /// <summary>
    /// These date parts are entered as local time and combined by GetFakeLastVerifiedTimeLocal.
    /// They start at 0, and a year, month or day of 0 is not a valid DateTime, so a value must be
    /// set in the inspector or through SetFakeLastVerifiedTimeLocal before the date is read.
    /// </summary>
    [Range(1, 9999)]
    [SerializeField]
    protected int _fakeLastVerifiedTimeYear = 0;
    [Range(1, 12)]
    [SerializeField]
    protected int _fakeLastVerifiedTimeMonth = 0;
    [Range(1, 31)]
    [SerializeField]
    protected int _fakeLastVerifiedTimeDay = 0;
    [Range(0, 23)]
    [SerializeField]
    protected int _fakeLastVerifiedTimeHour = 0;
    [Range(0, 59)]
    [SerializeField]
    protected int _fakeLastVerifiedTimeMinute = 0;

    [Header("Competitive Mode")]
    [Tooltip("Shortcuts to Round Over shortly after Team Setup. Press Q in VirtualCast to restart the screen (have to press twice... you'll see).")]
    [SerializeField]
    protected bool _debugRoundOverScreen = false;
    [Tooltip("Press Q on ModeSplashScreen to restart.")]
    [SerializeField]
    protected bool _debugModeSplashScreen = false;
    [SerializeField]
    protected bool _printCompetitiveModeDataWhenSaving = false;
    [SerializeField]
    protected bool _printCompetitiveModeDataWhenLoading = false;
    [SerializeField]
    protected bool _printCompetitiveModeDataWhenDeleting = false;

    [Header("Chromecast Quality")]
    [SerializeField]
    protected bool _debugChromecastResolution = false;

    [Header("KeyboardDebugging")]
    [SerializeField]
    protected bool _keyboardDebugCodeDisplayWidgetStates = false;
    [SerializeField]
    protected bool _keyboardDebugTVOpeningAnimation = false;
    
    [Header("Versus")]
    [SerializeField]
    protected bool _showVersusGuesserPopupDebugButtons = false;

    [SerializeField]
    protected bool _showRedeemOneDayPassDebugButton = false;

    [HideInInspector]
    [SerializeField]
    protected SOLBEZOProductType _editorSimulatedProductType = SOLBEZOProductType.iPhone;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; while it is null IsDebugMode is false, so every
    /// gated getter returns false when no DebugConfig exists.
    /// </summary>
    protected static DebugConfig _singleton;

    /// <summary>
    /// One inclusion flag per TriviaContentProcessStep, indexed by the step's position in the enum;
    /// it stays empty until Awake calls GenerateProcessStepsArray.
    /// </summary>
    protected bool[] _includedProcessStepsArray = new bool[0];

    /// <summary>
    /// Both conditions must hold: with the build flag true but no DebugConfig awake, this is false,
    /// and so is every gated getter.
    /// </summary>
    public static bool IsDebugMode()
    {
        return _singleton != null && LorriNorBuildSettings.Singleton().isDebugMode;
    }

    #region Networking
    public bool GetUseSplitPorts()
    {
        return ReturnBoolValueIfDebugMode(_useSplitPorts);
    }
    #endregion

    #region General
    /// <summary>
    /// Like every getter below that calls ReturnBoolValueIfDebugMode, a box ticked in the inspector
    /// still reads false in a build whose isDebugMode is false.
    /// </summary>
    public bool GetShowDebugMenu()
    {
        return ReturnBoolValueIfDebugMode(_showDebugMenu);
    }

    public bool GetEnableDeviceConsole()
    {
        return ReturnBoolValueIfDebugMode(_enableDeviceConsole);
    }

    public bool GetShowGarbageCollectionButton()
    {
        return ReturnBoolValueIfDebugMode(_showGarbageCollectionButton);
    }

    public bool GetLogDifficultyDataToFile()
    {
        return ReturnBoolValueIfDebugMode(_logDifficultyDataToFile);
    }

    public bool GetToggleScreenWithT()
    {
        return ReturnBoolValueIfDebugMode(_toggleScreenWithT);
    }

    public bool GetLogGameplayStateMachine()
    {
        return ReturnBoolValueIfDebugMode(_logGameplayStateMachine);
    }

    public bool GetLogScreenFlowStateMachine()
    {
        return ReturnBoolValueIfDebugMode(_logScreenFlowStateMachine);
    }

    public bool GetLogNetworkStateMachine()
    {
        return ReturnBoolValueIfDebugMode(_logNetworkStateMachine);
    }

    public bool GetLogReconstructionStateMachine()
    {
        return ReturnBoolValueIfDebugMode(_logReconstructionStateMachine);
    }

    public bool GetLogAnalyticsEventData()
    {
        return ReturnBoolValueIfDebugMode(_logAnalyticsEventData);
    }

    public bool GetLogGameIDInfo()
    {
        return ReturnBoolValueIfDebugMode(_logGameIDInfo);
    }

    public bool GetLogPermanentlySeenPhrasesInfo()
    {
        return ReturnBoolValueIfDebugMode(_logPermanentlySeenPhrasesInfo);
    }

    public bool GetLogMonetizationSystems()
    {
        return ReturnBoolValueIfDebugMode(_logMonetizationSystems);
    }

    public bool GetLogDeepMonetizationSystems()
    {
        return ReturnBoolValueIfDebugMode(_logDeepMonetizationSystems);
    }

    public bool GetLogFreePackAvailabilityTimeChecks()
    {
        return ReturnBoolValueIfDebugMode(_logFreePackAvailabilityTimeChecks);
    }

    public bool GetEnableGameIDDebuggingWidget()
    {
        return ReturnBoolValueIfDebugMode(_enableGameIDDebuggingWidget);
    }
    #endregion

    #region Monetization
    public bool GetEnableMonetizationDebugMenu()
    {
        return ReturnBoolValueIfDebugMode(_enableMonetizationDebugMenu);
    }

    public bool GetDeletePassDataOnStart()
    {
        return ReturnBoolValueIfDebugMode(_deletePassDataOnStart);
    }

    public bool GetEnableMonetizationTestingShortcuts()
    {
        return ReturnBoolValueIfDebugMode(_enableMonetizationTestingShortcuts);
    }

    public bool GetUseFakeLastVerifiedTime()
    {
        return ReturnBoolValueIfDebugMode(_useFakeLastVerifiedTime);
    }

    /// <summary>
    /// Writes the flag directly with no debug-mode check, but GetUseFakeLastVerifiedTime still
    /// reports false outside debug mode.
    /// </summary>
    public void SetUseFakeLastVerifiedTime(bool value)
    {
        _useFakeLastVerifiedTime = value;
    }

    public System.DateTime GetFakeLastVerifiedTimeUTC()
    {
        System.DateTime localDate = GetFakeLastVerifiedTimeLocal();
        // ToUniversalTime applies the machine's time zone; with a UTC+2 offset, a fake local time
        // of 10:00 becomes 08:00 UTC.
        return localDate.ToUniversalTime();
    }

    public System.DateTime GetFakeLastVerifiedTimeLocal()
    {
        // Seconds are always 0. The DateTime constructor throws ArgumentOutOfRangeException when
        // the parts do not form a real date, for example day 31 with month 4.
        return new System.DateTime(_fakeLastVerifiedTimeYear, _fakeLastVerifiedTimeMonth, _fakeLastVerifiedTimeDay,
                                   _fakeLastVerifiedTimeHour, _fakeLastVerifiedTimeMinute, 0, System.DateTimeKind.Local);
    }

    public void SetFakeLastVerifiedTimeLocal(System.DateTime localDateTime)
    {
        // Only the parts down to the minute are kept, so a round trip through
        // GetFakeLastVerifiedTimeLocal turns 10:15:42 into 10:15:00. There is no debug-mode check
        // here.
        _fakeLastVerifiedTimeYear = localDateTime.Year;
        _fakeLastVerifiedTimeMonth = localDateTime.Month;
        _fakeLastVerifiedTimeDay = localDateTime.Day;
        _fakeLastVerifiedTimeHour = localDateTime.Hour;
        _fakeLastVerifiedTimeMinute = localDateTime.Minute;
    }
    #endregion

    #region Competitive Mode
    public bool GetDebugRoundOverScreen()
    {
        return ReturnBoolValueIfDebugMode(_debugRoundOverScreen);
    }

    public bool GetDebugModeSplashScreen()
    {
        return ReturnBoolValueIfDebugMode(_debugModeSplashScreen);
    }

    public bool GetPrintCompetitiveModeDataWhenLoading()
    {
        return ReturnBoolValueIfDebugMode(_printCompetitiveModeDataWhenLoading);
    }

    public bool GetPrintCompetitiveModeDataWhenSaving()
    {
        return ReturnBoolValueIfDebugMode(_printCompetitiveModeDataWhenSaving);
    }

    public bool GetPrintCompetitiveModeDataWhenDeleting()
    {
        return ReturnBoolValueIfDebugMode(_printCompetitiveModeDataWhenDeleting);
    }
    #endregion

    #region Chromecast Quality
    public bool GetDebugChromecastResolution()
    {
        return ReturnBoolValueIfDebugMode(_debugChromecastResolution);
    }
    #endregion

    #region Keyboard Debugging
    public bool GetKeyboardDebugCodeDisplayWidgetStates()
    {
        return ReturnBoolValueIfDebugMode(_keyboardDebugCodeDisplayWidgetStates);
    }

    public bool GetKeyboardDebugTVOpeningAnimation()
    {
        return ReturnBoolValueIfDebugMode(_keyboardDebugTVOpeningAnimation);
    }
    #endregion

    #region PlayerSelect
    public bool GetDebugGuesserPlayerSelectPlayerMenu()
    {
        return ReturnBoolValueIfDebugMode(_debugGuesserPlayerSelectPlayerMenu);
    }
    #endregion

    #region Audio
    public bool GetAllowTyperSoundsWhenCasting()
    {
        return ReturnBoolValueIfDebugMode(_allowTyperSoundsWhenCasting);
    }
    #endregion

    #region Input
    public bool GetShowAppleTVInputDebugInfo()
    {
        return ReturnBoolValueIfDebugMode(_showAppleTVInputDebugInfo);
    }
    #endregion

    #region Bluetooth
    public bool GetEditorBluetoothFakeEnabled()
    {
        return ReturnBoolValueIfDebugMode(_editorBluetoothFakeEnabled);
    }
    #endregion

    #region Notifications
    public bool GetEditorFakeNotificationsEnabled()
    {
        return ReturnBoolValueIfDebugMode(_editorFakeNotificationsEnabled);
    }
    #endregion

    #region Bluetooth Test Tool
    public bool GetEnableBluetoothTestTool()
    {
        return ReturnBoolValueIfDebugMode(_enableBluetoothTestTool);
    }
    #endregion

    #region Versus
    public bool GetShowVersusGuesserPopupDebugButtons()
    {
        return ReturnBoolValueIfDebugMode(_showVersusGuesserPopupDebugButtons);
    }

    public bool GetShowRedeemOneDayPassDebugButton()
    {
        return ReturnBoolValueIfDebugMode(_showRedeemOneDayPassDebugButton);
    }
    #endregion

    /// <summary>
    /// The editor simulation accessors here and below are not gated by debug mode and work in any
    /// build.
    /// </summary>
    public SOLBEZOProductType GetEditorSimulatedProductType()
    {
        return _editorSimulatedProductType;
    }

    public void SetEditorSimulatedProductType(SOLBEZOProductType productType)
    {
        _editorSimulatedProductType = productType;
    }

    public SimulatedVirtualCastType GetEditorSimulatedVirtualCastType()
    {
        return _editorSimulatedVirtualCastType;
    }

    public void SetEditorSimulatedVirtualCastType(SimulatedVirtualCastType virtualCastType)
    {
        _editorSimulatedVirtualCastType = virtualCastType;
    }

    public GameplayTestMode GetGameplayTestMode()
    {
        // Outside debug mode this returns GameplayTestMode.None rather than the stored value.
        if (IsDebugMode())
        {
            return _gameplayTestMode;
        }

        return GameplayTestMode.None;
    }

    public void SetGameplayTestMode(GameplayTestMode value)
    {
        // The store and the push below each check debug mode; outside it a warning is logged, the
        // field keeps its old value and nothing is pushed.
        SetVariableIfDebugMode(ref _gameplayTestMode, value);

        if (IsDebugMode())
        {
            // Passes the newly stored mode, together with ModeManager's current mode, to
            // ReconstructionAbstractionHelper.
            ReconstructionAbstractionHelper.SetGameplayTestMode(ModeManager.Singleton().currentMode, _gameplayTestMode);
        }
    }

    public bool GetPlayableWorkingContent()
    {
        return ReturnBoolValueIfDebugMode(_playableWorkingContent);
    }

    public void SetPlayableWorkingContent(bool value)
    {
        SetVariableIfDebugMode(ref _playableWorkingContent, value);
    }

    public bool GetFastGameplay()
    {
        return ReturnBoolValueIfDebugMode(_fastGameplay);
    }

    public void SetFastGameplay(bool value)
    {
        SetVariableIfDebugMode(ref _fastGameplay, value);
    }

    public void SetLogDifficultyDataToFile(bool value)
    {
        SetVariableIfDebugMode(ref _logDifficultyDataToFile, value);
    }

    /// <summary>
    /// Central gate for the bool getters: it returns false, whatever the value, unless IsDebugMode
    /// is true.
    /// </summary>
    protected bool ReturnBoolValueIfDebugMode(bool value)
    {
        if (IsDebugMode())
        {
            return value;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Takes the field by ref and is generic, so one helper serves both the bool and the
    /// GameplayTestMode fields. Outside debug mode the field keeps its old value and a warning is
    /// logged.
    /// </summary>
    protected void SetVariableIfDebugMode<T>(ref T variableReference, T value)
    {
        if (IsDebugMode())
        {
            variableReference = value;
        }
        else
        {
            Debug.LogWarning("We are not in debug mode. Should not be setting this value.");
        }
    }

    protected void GenerateProcessStepsArray()
    {
        // Sized from the enum's member count, so adding a TriviaContentProcessStep member grows
        // the array on the next Awake; every step starts out included.
        _includedProcessStepsArray = new bool[EnumHelper.GetEnumAsList<TriviaContentProcessStep>().Count];

        for (int x = 0; x < _includedProcessStepsArray.Length; x++)
        {
            _includedProcessStepsArray[x] = true;
        }
    }

    public bool[] GetIncludedProcessStepsArray()
    {
        if (IsDebugMode())
        {
            // Returns a clone, so callers that edit the array do not change the stored flags; they
            // must write back through SetIncludedProcessStepsArray.
            return (bool[])_includedProcessStepsArray.Clone();
        }
        else
        {
            Debug.LogError("We are not in debug mode. Should not be getting these values.");
            
            // Outside debug mode the caller still gets an array of the expected length, with every
            // entry false.
            bool[] returnArray = new bool[_includedProcessStepsArray.Length];

            for (int i = 0; i < returnArray.Length; i++)
            {
                returnArray[i] = false;
            }

            return returnArray;
        }
    }

    public bool GetIncludedProcessStep(TriviaContentProcessStep processStep)
    {
        if (IsDebugMode())
        {
            // Uses the step's integer value as the index, which relies on the step values matching
            // their array positions.
            return _includedProcessStepsArray[(int)processStep];
        }
        else
        {
            Debug.LogError("We are not in debug mode. Should not be getting these values.");

            return false;
        }
    }

    public void SetIncludedProcessStepsArray(bool[] includedProcessSteps)
    {
        if (IsDebugMode())
        {
            // Stores the caller's array itself, not a copy. Its length should match the step
            // count, because GetIncludedProcessStep and GetContentTestProcessSteps index it by
            // step.
            _includedProcessStepsArray = includedProcessSteps;
        }
        else
        {
            Debug.LogError("We are not in debug mode. Should not be setting these values.");
        }
    }

    public void SetIncludedProcessStep(TriviaContentProcessStep processStep, bool value)
    {
        if (IsDebugMode())
        {
            _includedProcessStepsArray[(int)processStep] = value;
        }
        else
        {
            Debug.LogError("We are not in debug mode. Should not be setting these values.");
        }
    }

    /// <summary>
    /// Collects the included steps in enum order: with steps A, B, C and flags true, false, true
    /// the result is A, C. Outside debug mode an error is logged and an empty list is returned.
    /// </summary>
    public List<TriviaContentProcessStep> GetContentTestProcessSteps()
    {
        List<TriviaContentProcessStep> returnList = new List<TriviaContentProcessStep>();

        if (IsDebugMode())
        {
            TriviaContentProcessStep[] stepsArray = EnumHelper.GetEnumAsArray<TriviaContentProcessStep>();

            for (int i = 0; i < stepsArray.Length; i++)
            {
                if (_includedProcessStepsArray[i])
                {
                    returnList.Add(stepsArray[i]);
                }
            }
        }
        else
        {
            Debug.LogError("We are not in debug mode. Should not be getting these values.");
        }

        return returnList;
    }

    private void Awake()
    {
        // Each Awake overwrites the reference, so the last instance to wake becomes the singleton,
        // with every process step included again.
        _singleton = this;
        GenerateProcessStepsArray();
    }

    private void OnDestroy()
    {
        // Clears the reference only if this object is still the registered one, so destroying an
        // older instance does not unregister a newer one.
        if (_singleton == this)
        {
            _singleton = null;
        }
    }

    /// <summary>
    /// Returns null before any instance has woken or after the registered one is destroyed, and
    /// callers should allow for that.
    /// </summary>
    public static DebugConfig Singleton()
    {
        return _singleton;
    }
}
