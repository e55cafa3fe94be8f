/*
 * Lets developers change debug and keyboard settings. EnterScreen builds one toggle per includable
 * content process step, fills the gameplay test mode dropdown and ties each control to a setter on
 * DebugConfig or GeneralConfig. Changes that need costly cache work only raise two flags. Closing
 * the popup detaches the handlers, runs the flagged cache regeneration or verification once, and,
 * when networked, sends the new settings to the other device. Other buttons clear the difficulty
 * log, run a phrase cache test, clear the active pass, open the IAP debug menu or throw an
 * exception.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Debug menu popup with debug settings.
/// </summary>
public class UIDebugMenuPopup : UIPopup
{
    [Header("References")]
    [SerializeField]
    protected TMP_Dropdown _gameplayTestModeDropdown = null;
    [SerializeField]
    protected Toggle _fastGameplayToggle = null;
    [SerializeField]
    protected Toggle _playableWorkingContentToggle = null;
    [SerializeField]
    protected Toggle _horizontalKeyboardToggle = null;
    [SerializeField]
    protected Toggle _keyboardSnakePatternAToggle = null;
    [SerializeField]
    protected Toggle _keyboardSnakePatternBToggle = null;
    [SerializeField]
    protected Toggle _logDataToggle = null;
    [SerializeField]
    protected Button _clearDataButton = null;
    [SerializeField]
    protected Transform _debugElementsParent = null;
    [SerializeField]
    protected Transform _processStepToggleInitialSibling = null;
    [SerializeField]
    protected ProcessStepToggle _processStepTogglePrefab = null;
    [SerializeField]
    protected Button _testPhraseCacheButton = null;
    [SerializeField]
    protected Button _deleteActivePass = null;
    [SerializeField]
    protected Button _crashGameButton = null;
    [SerializeField]
    protected Button _iapDebugMenuButton = null;

    /// <summary>
    /// Holds the toggles created in EnterScreen, so HandleCloseButtonPressed can unsubscribe from
    /// each one; the list is rebuilt on every visit.
    /// </summary>
    protected List<ProcessStepToggle> _processStepToggles;
    /// <summary>
    /// Set by changes during the visit and consumed on close. The verify flag follows playable
    /// working content; the regenerate flag follows test mode changes, and step changes while a
    /// test mode is active.
    /// </summary>
    protected bool _verifyTriviaContentCaches;
    protected bool _regenerateContentTestCaches;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Steps in this list never get a toggle; every other value of the enum does, in enum
        // order.
        List<TriviaContentProcessStep> stepsToNeverInclude = TriviaPackEntry.processStepsToNeverInclude;
        _processStepToggles = new List<ProcessStepToggle>();

        // Toggles go straight after the marker sibling. With the marker at index 3, the first
        // toggle takes 4, the next 5 and so on, pushing later children down.
        int currentSiblingIndex = _processStepToggleInitialSibling.GetSiblingIndex() + 1;
        TriviaContentProcessStep[] allSteps = EnumHelper.GetEnumAsArray<TriviaContentProcessStep>();
        foreach (TriviaContentProcessStep processStep in allSteps)
        {
            if (!stepsToNeverInclude.Contains(processStep))
            {
                var toggle = InstantiateProcessStepToggle(processStep, DebugConfig.Singleton().GetIncludedProcessStep(processStep), currentSiblingIndex);

                _processStepToggles.Add(toggle);
                currentSiblingIndex += 1;
                toggle.OnTogglePressed += HandleProcessStepTogglePressed;
            }
        }

        // Each toggle listener is attached before isOn is set. Setting a value that differs from
        // the toggle's current state therefore fires the handler, which writes the same value
        // back. The dropdown sets its value before adding its listener, so its handler does not
        // run here.
        SetupGameplayTestModeDropdown(_gameplayTestModeDropdown, HandleGameplayTestModeChanged, DebugConfig.Singleton().GetGameplayTestMode());
        SetupToggle(_fastGameplayToggle, HandleFastGameplayTogglePressed, DebugConfig.Singleton().GetFastGameplay());
        SetupToggle(_horizontalKeyboardToggle, HandleHorizontalKeyboardTogglePressed, GeneralConfig.Singleton().horizontalKeyboard);
        SetupToggle(_keyboardSnakePatternAToggle, HandleKeyboardSnakePatternATogglePressed, GeneralConfig.Singleton().keyboardSnakePatternA);
        SetupToggle(_keyboardSnakePatternBToggle, HandleKeyboardSnakePatternBTogglePressed, GeneralConfig.Singleton().keyboardSnakePatternB);
        SetupToggle(_playableWorkingContentToggle, HandlePlayableWorkingContentTogglePressed, DebugConfig.Singleton().GetPlayableWorkingContent());
        SetupToggle(_logDataToggle, HandleLogDataPressed, DebugConfig.Singleton().GetLogDifficultyDataToFile());

        _clearDataButton.onClick.AddListener(HandleClearDataPressed);
        _testPhraseCacheButton.onClick.AddListener(HandleTestPhraseCacheButtonPressed);
        _deleteActivePass.onClick.AddListener(HandleDeleteActivePassButtonPressed);
        _crashGameButton.onClick.AddListener(HandleCrashGameButtonPressed);
        // The IAP debug menu opens from here, and only where the monetization debug menu is enabled.
        _iapDebugMenuButton.gameObject.SetActive(DebugConfig.Singleton().GetEnableMonetizationDebugMenu());
        _iapDebugMenuButton.onClick.AddListener(HandleIAPDebugMenuButtonPressed);

        // These resets come after all setup, so any flag raised by a handler fired while the
        // toggles were being set is discarded.
        _verifyTriviaContentCaches = false; // Do these two later, so they only get performed on exit, not with every change.
        _regenerateContentTestCaches = false;
    }

    protected override void HandleCloseButtonPressed()
    {
        for (int i = 0; i < _processStepToggles.Count; i++)
        {
            _processStepToggles[i].OnTogglePressed -= HandleProcessStepTogglePressed;
        }

        _gameplayTestModeDropdown.onValueChanged.RemoveListener(HandleGameplayTestModeChanged);
        _fastGameplayToggle.onValueChanged.RemoveListener(HandleFastGameplayTogglePressed);
        _playableWorkingContentToggle.onValueChanged.RemoveListener(HandlePlayableWorkingContentTogglePressed);
        _horizontalKeyboardToggle.onValueChanged.RemoveListener(HandleHorizontalKeyboardTogglePressed);
        _keyboardSnakePatternAToggle.onValueChanged.RemoveListener(HandleKeyboardSnakePatternATogglePressed);
        _keyboardSnakePatternBToggle.onValueChanged.RemoveListener(HandleKeyboardSnakePatternBTogglePressed);
        _testPhraseCacheButton.onClick.RemoveListener(HandleTestPhraseCacheButtonPressed);
        _deleteActivePass.onClick.RemoveListener(HandleDeleteActivePassButtonPressed);
        _crashGameButton.onClick.RemoveListener(HandleCrashGameButtonPressed);
        _iapDebugMenuButton.onClick.RemoveListener(HandleIAPDebugMenuButtonPressed);

        // Cache work deferred during the visit runs here once, regeneration before verification,
        // and each flag is cleared after its work. The sync call carries the test mode together
        // with the included process steps.
        if (_regenerateContentTestCaches)
        {
            ContentTestCacheManager.Singleton().GenerateFreshCache();
            _regenerateContentTestCaches = false;

            // Unconnected (the store's pack select) there is no other device to tell.
            if (SOLBEZO.IsNetworkLayerActive())
            {
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSyncSyncGameplayTestModeSettings(DebugConfig.Singleton().GetGameplayTestMode(),
                                                                                                DebugConfig.Singleton().GetIncludedProcessStepsArray());
            }
        }
        // Verification sends the playable working content setting with the same included step
        // list, again only when the network layer is active.
        if (_verifyTriviaContentCaches)
        {
            TriviaCacheManager.Singleton().VerifyAllCacheContent();
            _verifyTriviaContentCaches = false;

            if (SOLBEZO.IsNetworkLayerActive())
            {
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSyncPlayableWorkingContentSettings(DebugConfig.Singleton().GetPlayableWorkingContent(),
                                                                                                DebugConfig.Singleton().GetIncludedProcessStepsArray());
            }
        }

        base.HandleCloseButtonPressed();
    }

    protected ProcessStepToggle InstantiateProcessStepToggle(TriviaContentProcessStep processStep, bool shouldInclude, int siblingIndex)
    {
        // The copy is parented with worldPositionStays false, so it takes the parent's layout
        // instead of keeping its world transform. It is then moved to the requested sibling slot
        // before Init sets its step and starting state.
        ProcessStepToggle toggle = Instantiate(_processStepTogglePrefab);
        toggle.transform.SetParent(_debugElementsParent, false);
        toggle.transform.SetSiblingIndex(siblingIndex);

        toggle.Init(processStep, shouldInclude);

        return toggle;
    }

    private void SetupGameplayTestModeDropdown(TMP_Dropdown dropdown, UnityEngine.Events.UnityAction<int> call, GameplayTestMode currentValue)
    {
        dropdown.ClearOptions();

        // Options are built in enum order, so option index i stands for gameplayTestModes[i]. If
        // the current value matches none, index 0 is selected.
        int setIndex = 0;
        List<string> dropdownStrings = new List<string>();
        GameplayTestMode[] gameplayTestModes = EnumHelper.GetEnumAsArray<GameplayTestMode>();
        for (int i = 0; i < gameplayTestModes.Length; i++)
        {
            if (gameplayTestModes[i] == currentValue)
            {
                setIndex = i;
            }
            dropdownStrings.Add(gameplayTestModes[i].ToString());
        }
        dropdown.AddOptions(dropdownStrings);
        dropdown.value = setIndex;
        dropdown.onValueChanged.AddListener(call);
    }

    private void SetupToggle(Toggle toggle, UnityEngine.Events.UnityAction<bool> call, bool debugSetting)
    {
        toggle.onValueChanged.AddListener(call);
        toggle.isOn = debugSetting;
    }

    /// <summary>
    /// Records the step's inclusion and marks cache work for close. Regeneration is marked only
    /// when a test mode other than None is active, and verification only when playable working
    /// content is on; both, one or neither may be set.
    /// </summary>
    protected void HandleProcessStepTogglePressed(TriviaContentProcessStep processStep, bool value)
    {
        DebugConfig.Singleton().SetIncludedProcessStep(processStep, value);

        if (DebugConfig.Singleton().GetGameplayTestMode() != GameplayTestMode.None)
        {
            _regenerateContentTestCaches = true;
        }

        if (DebugConfig.Singleton().GetPlayableWorkingContent())
        {
            _verifyTriviaContentCaches = true;
        }
    }

    protected void HandleGameplayTestModeChanged(int value)
    {
        // This works because the dropdown options were built from the same enum array: value 2
        // maps to the third enum value.
        GameplayTestMode[] gameplayTestModes = EnumHelper.GetEnumAsArray<GameplayTestMode>();
        DebugConfig.Singleton().SetGameplayTestMode(gameplayTestModes[value]);

        // Any test mode change, including a change back to None, marks the content test caches for
        // regeneration on close.
        _regenerateContentTestCaches = true;
    }

    protected void HandleLogDataPressed(bool value)
    {
        DebugConfig.Singleton().SetLogDifficultyDataToFile(value);
    }

    protected void HandleClearDataPressed()
    {
        // The log file lives in the difficulty data log directory under this fixed name; nothing
        // happens when it is absent.
        string difficultyDataFileName = "DifficultyData.csv";
        if (File.Exists(DifficultyManager.GetDifficultyDataLogDirectory() + "/" + difficultyDataFileName))
        {
            File.Delete(DifficultyManager.GetDifficultyDataLogDirectory() + "/" + difficultyDataFileName);
        }
    }

    protected void HandlePlayableWorkingContentTogglePressed(bool value)
    {
        DebugConfig.Singleton().SetPlayableWorkingContent(value);

        // Any change, on or off, schedules cache verification for when the popup closes.
        _verifyTriviaContentCaches = true;
    }

    protected void HandleHorizontalKeyboardTogglePressed(bool value)
    {
        GeneralConfig.Singleton().horizontalKeyboard = value;
    }

    protected void HandleFastGameplayTogglePressed(bool value)
    {
        DebugConfig.Singleton().SetFastGameplay(value);
    }

    protected void HandleKeyboardSnakePatternATogglePressed(bool value)
    {
        GeneralConfig.Singleton().keyboardSnakePatternA = value;
    }
    protected void HandleKeyboardSnakePatternBTogglePressed(bool value)
    {
        GeneralConfig.Singleton().keyboardSnakePatternB = value;
    }

    protected void HandleTestPhraseCacheButtonPressed()
    {
        // Builds a fresh tester on each press and runs it on a fixed pack fetched from the
        // database, with fixed parameters.
        TriviaPack triviaPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(42069);
        PhraseCacheTesterParameters parameters = new PhraseCacheTesterParameters(triviaPack, 500, 500, 500);
        PhraseCacheTester tester = new PhraseCacheTester(parameters);
        tester.RunPhraseCacheTest();
    }

    protected void HandleDeleteActivePassButtonPressed()
    {
        // Clears the saved receipt for the local pass type first, then refreshes free and VIP pack
        // availability.
        ReceiptSaver.Clear(PassManager.Singleton().GetLocalPassType());
        PackAvailabilityManager.Singleton().RefreshFreeAndVIPPacks();
    }

    protected void HandleIAPDebugMenuButtonPressed()
    {
        // Pushes the state onto the screen flow state machine for this popup's display.
        ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateIAPDebugMenuPopup());
    }

    protected void HandleCrashGameButtonPressed()
    {
        // Thrown from the click handler and not caught here, so the exception leaves the button's
        // event.
        throw new System.Exception("You crashed the game!");
    }
}
