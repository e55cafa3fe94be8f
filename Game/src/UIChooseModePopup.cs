using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Popup for choosing the game mode.
/// </summary>
public class UIChooseModePopup : UIScalingPopup
{
    // The methodology for the CompetitiveModeInProgress object:
    // - If there's a match in progress, display the in progress object.
    // - Pressing continue loads the game state.
    // - Once you've confirmed you want to enter Competitive Mode, your progress is reset, and you are entered into competitive mode.

    [Header("References")]
    [SerializeField]
    protected GameObject _casualObject = null;
    [SerializeField]
    protected GameObject _competitiveObject = null;
    [SerializeField]
    protected UnityEngine.UI.Image _infoBackground = null;
    [SerializeField]
    protected UnityEngine.UI.Button _casualButton = null;
    [SerializeField]
    protected TextMeshProUGUI _casualButtonText = null;
    [SerializeField]
    protected UnityEngine.UI.Button _competitiveButton = null;
    [SerializeField]
    protected TextMeshProUGUI _competitiveButtonText = null;
    [SerializeField]
    protected UnityEngine.UI.Button _chooseModeButton = null;
    [SerializeField]
    protected TextMeshProUGUI _chooseModeButtonText = null;
    [SerializeField]
    protected Sprite _activeButtonSprite = null;
    [SerializeField]
    protected Sprite _inactiveButtonSprite = null;
    [SerializeField]
    protected ResumeCompetitiveModeChooseModeObject _competitiveModeInProgressObject = null;
    [SerializeField]
    protected GameObject _competitiveModeNotInProgressObject = null;

    /// <summary>
    /// Starts as None so nothing is selected before SetPopupMode runs; on the input device it is
    /// then always Casual or Competitive.
    /// </summary>
    protected GameMode _currentSelectedMode = GameMode.None;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Only a match that can be reconstructed counts as in progress; otherwise the
        // not-in-progress object keeps its prefab state.
        if (CompetitiveModeMatchInProgress())
        {
            _competitiveModeNotInProgressObject.SetActive(false);
            _competitiveModeInProgressObject.gameObject.SetActive(true);

            CompetitiveModeData.NetworkStruct data = CompetitiveModeManager.Singleton().GetNetworkSendableCompetitiveModeData();

            _competitiveModeInProgressObject.Setup(_displayType, new CompetitiveModeData(data));
            // Handlers are added on every EnterScreen and never removed here, so entering twice on
            // the same instance would fire each handler twice.
            _competitiveModeInProgressObject.OnContinue += HandleContinueCompetitiveMode;
            _competitiveModeInProgressObject.OnNewGame += HandleNewGameCompetitiveMode;
        }

        // Only the input device gets the mode buttons wired; on the game display the popup just
        // shows the in-progress state.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            if (ModeManager.Singleton().currentMode == GameMode.None)
            {
                _closeButton.gameObject.SetActive(false); // If they're in mode selection and there is no mode selected, they can't close the popup.
            }

            _casualButton.onClick.AddListener(HandleCasualButtonPressed);
            _competitiveButton.onClick.AddListener(HandleCompetitiveButtonPressed);
            _chooseModeButton.onClick.AddListener(HandleChooseModeButtonPressed);

            if (CompetitiveModeMatchInProgress())
            {
                SetPopupMode(false); // have competitive mode selected for continuity, as it is selected in the background.
            }
            else
            {
                SetPopupMode(true);
            }
        }
    }

    protected bool CompetitiveModeMatchInProgress()
    {
        return CompetitiveModeManager.Singleton().ValidForReconstruction();
    }

    protected void SetPopupMode(bool casual)
    {
        if (casual)
        {
            _currentSelectedMode = GameMode.Casual;
        }
        else
        {
            _currentSelectedMode = GameMode.Competitive;
        }

        _casualObject.SetActive(casual);
        _competitiveObject.SetActive(!casual);

        SetButtonActive(_casualButton, _casualButtonText, GetModeColor(casual), !casual);
        // Each button is enabled only when its mode is not the current selection, so the selected
        // mode's button cannot be pressed again.
        SetButtonActive(_competitiveButton, _competitiveButtonText, GetModeColor(casual), casual);

        // Both mode buttons, the choose button and the info background all take the selected
        // mode's color.
        _competitiveButton.image.color = _casualButton.image.color = _chooseModeButton.image.color = _infoBackground.color = GetModeColor(casual);

        // When the selection matches the active mode the button text reads as staying, and
        // pressing it only closes the popup.
        if (_currentSelectedMode == ModeManager.Singleton().currentMode)
        {
            _chooseModeButtonText.text = "STAY IN THIS MODE";
        }
        else
        {
            _chooseModeButtonText.text = "CHOOSE THIS MODE";
        }

        // Outside a match in progress the choose button keeps whatever active state it already
        // had.
        if (CompetitiveModeMatchInProgress())
        {
            if (casual)
            {
                _chooseModeButton.gameObject.SetActive(true); // Enable Switch Mode option if you previously came from CompetitiveModeInProgressObject and you have CompetitiveMode selected.
            }
            else
            {
                _chooseModeButton.gameObject.SetActive(false); // Disable Choose Mode option and instead just have the X in competitive mode.
            }
        }
    }

    /// <summary>
    /// The inactive button is disabled and gets white text; the color argument is only applied to
    /// active buttons.
    /// </summary>
    protected void SetButtonActive(Button button, TextMeshProUGUI buttonText, Color color, bool active)
    {
        if (active)
        {
            button.image.sprite = _activeButtonSprite;
            buttonText.color = color;
            button.enabled = true;
        }
        else
        {
            button.image.sprite = _inactiveButtonSprite;
            buttonText.color = Color.white;
            button.enabled = false;
        }
    }

    protected Color GetModeColor(bool casual)
    {
        if (casual)
        {
            return ModeManager.Singleton().GetModeColor(GameMode.Casual);
        }
        else
        {
            return ModeManager.Singleton().GetModeColor(GameMode.Competitive);
        }
    }

    protected void HandleCasualButtonPressed()
    {
        SetPopupMode(true);
    }

    protected void HandleCompetitiveButtonPressed()
    {
        SetPopupMode(false);
    }

    protected void HandleChooseModeButtonPressed()
    {
        if (_currentSelectedMode != ModeManager.Singleton().currentMode)
        {
            // Leaving competitive for another mode asks for confirmation first; the mode switch
            // happens only if OK is chosen.
            if (ModeManager.Singleton().IsCompetitiveMode() && _currentSelectedMode != GameMode.Competitive)
            {
                ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateAlertPopup(PauseScreenConfig.Singleton().exitCompetitiveModePopup,
                                                                                                    () => HandleExitCompetitiveModeOKSelected(),
                                                                                                    false, null, false));
            }
            else
            {
                ModeManager.Singleton().EnterMode(_currentSelectedMode, _displayType);
            }
        }
        else
        {
            // Choosing the mode already active is treated like closing the popup.
            HandleCloseButtonPressed();
        }
    }

    protected void HandleExitCompetitiveModeOKSelected()
    {
        ModeManager.Singleton().EnterMode(_currentSelectedMode, _displayType);
    }

    protected void HandleContinueCompetitiveMode()
    {
        // With no local secondary display the game display is on another device, so it is told to
        // reconstruct as well before the local reconstruction runs.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            // restart game (for some reason we need to race here...)
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallDoReconstructionCompetitiveMode();
        }
        new ReconstructionHelper_CompetitiveMode().DoReconstruction(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole, _displayType);
    }

    protected void HandleNewGameCompetitiveMode()
    {
        // The reset must happen before EnterMode so the new competitive game starts from default
        // data.
        CompetitiveModeManager.Singleton().ResetCompetitiveModeData(true); // Force factory default, to get all data reset, as well as interlal meta rules.

        // A remote game display keeps its own copy of the data and must be reset too.
        if (!SOLBEZO.HasLocalSecondaryDisplay())
        {
            // sync data to game display
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallResetCompetitiveModeData();
        }

        ModeManager.Singleton().EnterMode(_currentSelectedMode, _displayType);
    }

    protected override void HandleCloseButtonPressed()
    {
        // need to pop game state when choose mode is open to get back to the right game state.
        if (SOLBEZO.IsNetworkLayerActive())
        {
            // Pops the game state on the other display before the base close so both displays
            // return to the same state.
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameState();
        }

        base.HandleCloseButtonPressed();
    }

}
