/*
 * Drives a code-entry panel that slides between hidden, half and full positions, along with the
 * close button, question button, scrim and submit button around it. Every show or hide call goes
 * through AnimateWidgetToPoint, which stops the running slide, restyles the submit button, blocks
 * the panel's input and records the previous and current state; HandleTransitionComplete gives
 * input back when the slide ends. Typed text is forced to upper case, and the submit button turns
 * active once the text reaches the field's character limit. Submitting either unlocks a bonus pack
 * that matches the code or joins a lobby with it. Start subscribes to connection failures, which
 * clear the field, and OnDestroy unsubscribes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomCodeEntryWidget:RectTransformBehaviour {

    [Header("References")]
    [SerializeField] protected CanvasGroup 	            	_canvasGroup;
    [SerializeField] protected Image                        _scrim;

    [SerializeField] protected RectTransform                _widgetParent;
    [SerializeField] protected Button                       _summonKeyboardButton;
    [SerializeField] protected RectTransform                _closeButtonParent;
    [SerializeField] protected Button                       _closeButton;
    [SerializeField] protected CanvasGroup                  _questionButtonCanvasGroup;
    [SerializeField] protected CanvasGroup                  _versionWarningCanvasGroup;
    [SerializeField] protected TMP_InputField               _codeInputField;
    [SerializeField] protected Button                       _submitCodeButton;
    [SerializeField] protected Button                       _questionButton;
    [SerializeField] protected CanvasGroup                  _explanationCanvasGroup;
    [SerializeField] protected Button                       _explanationButton;

    [Header("Settings")]
    [SerializeField] protected int                          _inputFieldCaretWidth;

    [SerializeField] protected RectTransform                _hiddenPoint;
    [SerializeField] protected DOTweenValues                _animateOutValues;

    [SerializeField] protected RectTransform                _halfPoint;

    [SerializeField] protected RectTransform                _fullPoint;
    [SerializeField] protected DOTweenValues                _animateInValues;

    [SerializeField] protected RectTransform                _closeButtonParentHiddenPoint;
    [SerializeField] protected RectTransform                _closeButtonParentVisiblePoint;
    [SerializeField] protected DOTweenValues                _animateOutCloseButtonValues;
    [SerializeField] protected DOTweenValues                _animateInCloseButtonValues;
    [SerializeField] protected DOTweenValues                _fadeQuestionButtonValues;

    [SerializeField] protected DOTweenValues                _fadeScrimValues;
    [SerializeField] protected float                        _scrimOpacity;

    [SerializeField] protected DOTweenValues                _fadeExplanationValues;

    [Header("Submit Button Animation")]
    [SerializeField] protected RectTransform                _submitButtonContainer;
    [SerializeField] protected Image                        _checkmarkBacking;
    [SerializeField] protected Color                        _defaultSubmitButtonColor;
    [SerializeField] protected Color                        _activeSubmitButtonColor;
    [SerializeField] protected DOTweenValues                _colorSubmitButtonValues;

    [SerializeField] protected float                        _activeSubmitButtonScale;
    [SerializeField] protected DOTweenValues                _scaleSubmitButtonValues;

    /// <summary>
    /// HandleCloseButtonPressed reads the previous state to decide whether closing from Full
    /// returns to Half or goes all the way to Hidden.
    /// </summary>
    protected CodeEntryState        _previousState;
    protected CodeEntryState        _currentState;
    /// <summary>
    /// Holds only the panel slide; the close-button, fade and scale tweens are never stored here,
    /// so they are never killed.
    /// </summary>
    protected Tween                 _currentTween;
    /// <summary>
    /// Set when a slide starts; HandleTransitionComplete does its work only while this is true,
    /// then clears it.
    /// </summary>
    protected bool _disableInputUntilNextTransitionComplete;

    /// <summary>
    /// Declaration order matters because GetProperDOTweenValues compares these values numerically.
    /// NotSet is the default, so the first call to AnimateWidgetToPoint snaps into place instead of
    /// tweening.
    /// </summary>
    public enum CodeEntryState {
        NotSet,
        Hidden,
        Half,
        Full
    }

    protected void Start() {
		SOLBEZO.OnConnectionFailed += HandleConnectionFailed;

        _widgetParent.gameObject.SetActive(true);

		_codeInputField.caretWidth = _inputFieldCaretWidth;
		// Stays off until the explanation overlay has fully faded in, so a tap cannot dismiss it
		// while it is still fading.
		_explanationButton.gameObject.SetActive(false);

		_summonKeyboardButton.onClick.AddListener(HandleSummonKeyboardButtonPressed);
		_closeButton.onClick.AddListener(HandleCloseButtonPressed);
		_codeInputField.onValueChanged.AddListener(HandleRoomCodeFieldUpdated);
		_submitCodeButton.onClick.AddListener(HandleSubmitRoomCodePressed);
		_questionButton.onClick.AddListener(HandleQuestionButtonClicked);
		_explanationButton.onClick.AddListener(HandleExplanationPageTapped);
	}

    public void Hide() {
        // From NotSet this also passes, so the first Hide places the panel without animation.
        if (_currentState != CodeEntryState.Hidden) {
            HideCloseButtonAndQuestionButton();

            AnimateWidgetToPoint(CodeEntryState.Hidden);
        }
    }

    public void ShowHalf() {
        if (_currentState != CodeEntryState.Half) {
            AnimateWidgetToPoint(CodeEntryState.Half);

            HideCloseButtonAndQuestionButton();
            // The summon button is shown only in Half; tapping it moves the panel to Full.
            _summonKeyboardButton.gameObject.SetActive(true);
        }
    }

    public void ShowFull() {
        if (_currentState != CodeEntryState.Full) {
            AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.enterCode, SOLBEZODeviceRole.Input.ToString(), false);
            // The page under the panel is locked here. HandleTransitionComplete unlocks it only
            // when the panel has left Full.
            ConnectionPageManager.Singleton().SetCurrentPageInteractable(false);
            ShowCloseButtonAndQuestionButton();
            AnimateWidgetToPoint(CodeEntryState.Full);

            _summonKeyboardButton.gameObject.SetActive(false);
        }
    }

    protected void AnimateWidgetToPoint(CodeEntryState newCodeEntryState) {
        //kill old tweens
        if (_currentTween != null) {
            // A killed tween does not run its OnComplete, but the flag stays set, so the new
            // slide's completion still restores input.
            _currentTween.Kill();
        }

        //check input on animating
        HandleRoomCodeFieldUpdated(_codeInputField.text);

        DisableInputUntilNextTransitionComplete();

        //get new point
        RectTransform targetAnchoredPositionParent = GetTargetRectFromCodeEntryState(newCodeEntryState);

        //animate or move to point
        if (_currentState != CodeEntryState.NotSet) {
            // The tween values come from the comparison with _currentState before it is
            // overwritten below, so the state updates must stay after this branch.
            _currentTween = _widgetParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(targetAnchoredPositionParent, _widgetParent), GetProperDOTweenValues(_currentState, newCodeEntryState));
            _currentTween.OnComplete(HandleTransitionComplete);
        } else {
            _widgetParent.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(targetAnchoredPositionParent, _widgetParent);
            // This runs before _currentState is updated, so the checks inside see NotSet: the
            // connection page is made interactable and the text is not cleared, even when snapping
            // to Hidden.
            HandleTransitionComplete();
        }

        _previousState = _currentState;
        _currentState = newCodeEntryState;
    }

    /// <summary>
    /// Returns null for NotSet.
    /// </summary>
    protected RectTransform GetTargetRectFromCodeEntryState(CodeEntryState codeEntryState) {
        RectTransform targetRectTransform = null;

        if (codeEntryState == CodeEntryState.Hidden) {
            targetRectTransform = _hiddenPoint;
        } else if (codeEntryState == CodeEntryState.Half) {
            targetRectTransform = _halfPoint;
        } else if (codeEntryState == CodeEntryState.Full) {
            targetRectTransform = _fullPoint;
        }

        return targetRectTransform;
    }

    /// <summary>
    /// Moving to a larger state uses the in values; any other move uses the out values. For
    /// example, Half to Full (3 &gt; 2) animates in, while Full to Half or Half to Hidden animates
    /// out.
    /// </summary>
    protected DOTweenValues GetProperDOTweenValues(CodeEntryState currentCodeEntryState, CodeEntryState newCodeEntryState) {
        DOTweenValues tweenValuesToReturn = new DOTweenValues();
        if (newCodeEntryState > currentCodeEntryState) {
            tweenValuesToReturn = _animateInValues;
        } else {
            tweenValuesToReturn = _animateOutValues;
        }

        return tweenValuesToReturn;
    }

	protected void HandleTransitionComplete() {
        if (_disableInputUntilNextTransitionComplete) {
            _canvasGroup.interactable = true;
            // In Full the panel covers the page, so the page stays locked until the panel leaves
            // Full.
            if (_currentState != CodeEntryState.Full) {
                ConnectionPageManager.Singleton().SetCurrentPageInteractable(true);
            }
            if (_currentState == CodeEntryState.Hidden) {
                _codeInputField.text = string.Empty;
            }
            _disableInputUntilNextTransitionComplete = false;
        }
	}

    protected void HandleSummonKeyboardButtonPressed() {
        ShowFull();
    }

	protected void HandleCloseButtonPressed() {
        // Example: Hidden to Full, then close, returns to Hidden; Half to Full, then close,
        // returns to Half.
        if (_currentState == CodeEntryState.Full) {
			AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.codeScreenClose, SOLBEZODeviceRole.Input);
			if (_previousState == CodeEntryState.Half) {
                ShowHalf();
            } else {
                Hide();
            }
        }
	}

    protected void DisableInputUntilNextTransitionComplete() {
        _canvasGroup.interactable = false;
        _disableInputUntilNextTransitionComplete = true;
    }

	protected void ShowCloseButtonAndQuestionButton() {
		// Toggling the Button component, not the GameObject, leaves the button visible while it
		// slides but makes it untappable when hidden.
		_closeButton.enabled = true;
		_closeButtonParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_closeButtonParentVisiblePoint, _closeButtonParent), _animateInCloseButtonValues);
		_questionButtonCanvasGroup.DOFade(1f, _fadeQuestionButtonValues);
		_versionWarningCanvasGroup.DOFade(1f, _fadeQuestionButtonValues);
        _scrim.DOFade(_scrimOpacity, _fadeScrimValues);
		// Focusing the field brings up the on-screen keyboard for typing.
		_codeInputField.ActivateInputField();
	}

	protected void HideCloseButtonAndQuestionButton() {
		_closeButton.enabled = false;
		_closeButtonParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_closeButtonParentHiddenPoint, _closeButtonParent), _animateOutCloseButtonValues);
		_questionButtonCanvasGroup.DOFade(0f, _fadeQuestionButtonValues);
		_versionWarningCanvasGroup.DOFade(0f, _fadeQuestionButtonValues);
        _scrim.DOFade(0f, _fadeScrimValues);
		_codeInputField.DeactivateInputField();
	}

	/// <summary>
	/// Ignores the passed text and reads the field directly. Example with a limit of 4: "abc"
	/// leaves submit disabled at its default colour and scale, while "abcd" becomes "ABCD" and
	/// enables it with the active colour, the checkmark and the larger scale. A limit of 0 makes
	/// the test always pass.
	/// </summary>
	protected void HandleRoomCodeFieldUpdated(string text) {
		_codeInputField.text = _codeInputField.text.ToUpper();

		if (_codeInputField.text.Length >= _codeInputField.characterLimit) {
			_submitCodeButton.interactable = true;
			_submitCodeButton.image.DOColor(_activeSubmitButtonColor, _colorSubmitButtonValues);
			_checkmarkBacking.DOFade(1f, _colorSubmitButtonValues);
			_submitButtonContainer.DOScale(_activeSubmitButtonScale, _scaleSubmitButtonValues);
		} else {
			_submitCodeButton.interactable = false;
			_submitCodeButton.image.DOColor(_defaultSubmitButtonColor, _colorSubmitButtonValues);
			_checkmarkBacking.DOFade(0f, _colorSubmitButtonValues);
			_submitButtonContainer.DOScale(1f, _scaleSubmitButtonValues);
		}
	}

	protected void HandleSubmitRoomCodePressed() {
		AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.codeSubmit, SOLBEZODeviceRole.Input);
		SubmitCode();
	}

	protected void SubmitCode() {
        // Repeats the length check from HandleRoomCodeFieldUpdated, so a code shorter than the
        // limit is ignored.
        if (_codeInputField.text.Length >= _codeInputField.characterLimit) {
			string deviceCode = _codeInputField.text.ToUpper();

            // Pack codes are checked first, so a code that unlocks a pack never reaches the lobby
            // join.
            TriviaPack bonusPackForCode = PackAvailabilityManager.Singleton().GetPackUnlockedByCode(deviceCode);
            if (bonusPackForCode != null) {
                // An already-unlocked pack shows no popup, but the field is still cleared below.
                if (!PackAvailabilityManager.PackIsUnlocked(bonusPackForCode.packID)) {
                    PackAvailabilityManager.Singleton().UnlockBonusPacks(bonusPackForCode.packID);
                    PackAvailabilityManager.SavePackUnlock(bonusPackForCode.packID);
                    ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(new ScreenFlowStatePackCodeUnlockPopup(bonusPackForCode));
                }
                _codeInputField.text = string.Empty;
            } else {
                // If joining fails, HandleConnectionFailed clears the field.
                SOLBEZO.JoinGameLobby(SOLBEZOConnectionType.PUN, deviceCode);
            }
        }
	}
    
	protected void HandleQuestionButtonClicked() {
		// The whole panel stays locked until the overlay has faded back out.
		_canvasGroup.interactable = false;
		_explanationCanvasGroup.blocksRaycasts = true;
		_explanationCanvasGroup.DOFade(1f, _fadeExplanationValues).OnComplete(OnExplanationFadeInComplete);
		_codeInputField.DeactivateInputField();
	}

	protected void OnExplanationFadeInComplete() {
		_explanationButton.gameObject.SetActive(true);
	}

	protected void HandleExplanationPageTapped() {
		_explanationCanvasGroup.DOFade(0f, _fadeExplanationValues).OnComplete(OnExplanationFadeOutComplete);
		// The dismiss button is removed at once so it cannot be tapped twice during the fade-out.
		_explanationButton.gameObject.SetActive(false);
	}

	protected void OnExplanationFadeOutComplete() {
		_canvasGroup.interactable = true;
		_explanationCanvasGroup.blocksRaycasts = false;
	}
         
	/// <summary>
	/// Clears the field on any failure, whatever the connection type, device or error.
	/// </summary>
	protected void HandleConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption device,NetworkErrorPreset error) {
		_codeInputField.text = string.Empty;
	}

	protected void OnDestroy() {
		// Unsubscribing from the static event stops it from calling into a destroyed widget.
		SOLBEZO.OnConnectionFailed -= HandleConnectionFailed;
	}
}
