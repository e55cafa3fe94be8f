/*
 * Runs a five-step tutorial in which each step fades in and a single next button moves to a point
 * beside it. SetupScreen fixes the step order and leaves only the first step visible. _stepIndex
 * tracks the last revealed step, and each button chooses between advancing and leaving by
 * comparing it with the list's last index. The page is non-interactable during each animation and
 * a tween callback re-enables it. A skip button, turned on by callers, reveals all remaining steps
 * at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InstructionsPage: ConnectionPage
{
    /// <summary>
    /// Pairs a step's content group with the position the next button moves to when that step
    /// appears.
    /// </summary>
    [System.Serializable]
    public class InstructionsStepReferences
    {
        public CanvasGroup canvasGroup;
        public RectTransform buttonPoint;


        /// <summary>
        /// Hides the step and stops it catching pointer input until AnimateStep reveals it.
        /// </summary>
        public void SetInvisible()
        {
            canvasGroup.alpha             = 0f;
            canvasGroup.blocksRaycasts    = false;
        }
    }



    [Header("References")]
    [SerializeField] protected Button _gotItButton;
    [SerializeField] protected Button _skipButton;
    [SerializeField] protected Button _allDevicesButton;
    [SerializeField] protected TextMeshProUGUI _nextButtonText;
    [SerializeField] protected TextMeshProUGUI _nextButtonEndText;
    [SerializeField] protected TextMeshProUGUI _skipButtonText;
    [SerializeField] protected TextMeshProUGUI _skipButtonEndText;
    [SerializeField] protected InstructionsStepReferences _couchStep;
    [SerializeField] protected InstructionsStepReferences _typerStep;
    [SerializeField] protected InstructionsStepReferences _guesserStep;
    [SerializeField] protected InstructionsStepReferences _checklist1Step;
    [SerializeField] protected InstructionsStepReferences _checklist2Step;

    [Header("Settings")]
    [SerializeField] protected Color _nextButtonColor;
    [SerializeField] protected Color _gotItButtonColor;
    [SerializeField] protected DOTweenValues  _stepFadeInValues;
    [SerializeField] protected DOTweenValues  _moveButtonValues;
    [SerializeField] protected DOTweenValues _textFadeValues;
    [SerializeField] protected DOTweenValues _colorButtonValues;


    protected int _stepIndex;
    protected bool _skipButtonAvailable;
    protected AnalyticsManager.ScreenName _screenName;
    protected List<InstructionsStepReferences> _stepList = new List<InstructionsStepReferences>();


    public override void Init()
    {
        base.Init();

        _gotItButton.onClick.AddListener(HandleGotItButtonPressed);
        _skipButton.onClick.AddListener(HandleSkipButtonPressed);
        _allDevicesButton.onClick.AddListener(HandleAllDevicesButton);

        SetupScreen();
    }

    /// <summary>
    /// Every tap event on this page reports _screenName, so both callers set it right after opening
    /// the page.
    /// </summary>
    public void SetAnalyticsScreenEnum(bool isRepeatViewing, bool sendEnterScreenEvent)
    {
        SetAnalyticsScreenEnum(isRepeatViewing);
        if (sendEnterScreenEvent)
        {
            AnalyticsManager.Singleton().EnterScreen(_screenName, SOLBEZODeviceRole.Input.ToString());
        }
    }

    public void SetAnalyticsScreenEnum(bool isRepeatViewing)
    {
        if (isRepeatViewing)
        {
            _screenName = AnalyticsManager.ScreenName.tutorialScreenRepeat;
        }
        else
        {
            _screenName = AnalyticsManager.ScreenName.tutorialScreen;
        }
    }

    public void TurnOnSkipButton()
    {
        _skipButton.gameObject.SetActive(true);
        // Resets the label pair so the normal skip label shows, not the end label.
        _skipButtonText.alpha = 1f;
        _skipButtonEndText.alpha = 0f;
        _skipButtonAvailable = true;
    }

    protected void SetupScreen()
    {
        _gotItButton.image.color            = _nextButtonColor;
        // The next button starts on the first step's point, and later points are reached only
        // through tweens.
        _gotItButton.image.rectTransform.anchoredPosition = _couchStep.buttonPoint.anchoredPosition;
        _nextButtonText.alpha               = 1f;
        _nextButtonEndText.alpha            = 0f;
        _skipButton.gameObject.SetActive(false);
        
        _stepIndex                          = 0;

        _stepList.Add(_couchStep);
        _stepList.Add(_typerStep);
        _stepList.Add(_guesserStep);
        _stepList.Add(_checklist1Step);
        _stepList.Add(_checklist2Step);

        for(int x = 1; x < _stepList.Count; x++)
        {
            _stepList[x].SetInvisible();
        }
    }


    protected void HandleAllDevicesButton()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.devicesSupported, _screenName, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.OverlayAllDevices, ConnectionPageTransitionType.Overlay);
    }

    protected void HandleGotItButtonPressed()
    {
        // With five steps the last index is 4. Presses one to four reveal steps 1 to 4, and the
        // fifth press, at index 4, leaves for the device home page.
        if (_stepIndex < _stepList.Count - 1)
        {
            NextStep();
        }
        else
        {
            AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.proceed, _screenName, SOLBEZODeviceRole.Input);
            ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceHome, ConnectionPageTransitionType.Right);
        }
    }

    protected void HandleSkipButtonPressed()
    {
        if (_stepIndex < _stepList.Count - 1)
        {
            AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.skip, _screenName, SOLBEZODeviceRole.Input);
            // The remaining steps are revealed without moving the next button, so none of these
            // tweens restores interactivity. The end-label fade's callback does that instead.
            for (int x = _stepIndex + 1; x < _stepList.Count; x++)
            {
                AnimateStep(_stepList[x], true);
            }
            SetInteractable(false);
            FadeOutNextButton();
            _skipButton.image.DOColor(_gotItButtonColor, _colorButtonValues);
            _skipButtonText.DOFade(0f, _textFadeValues.duration);
            _skipButtonEndText.DOFade(1f, _textFadeValues.duration).OnComplete(HandleAnimationComplete);

            // Jumping to the last index makes the next skip press take the proceed branch.
            _stepIndex = _stepList.Count - 1;
        }
        else
        {
            AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.proceed, _screenName, SOLBEZODeviceRole.Input);
            ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceHome, ConnectionPageTransitionType.Right);
        }
    }

    protected void NextStep()
    {
        SetInteractable(false);
        // The index is incremented first because AnimateStep compares it with the last index to
        // decide on the final button styling.
        _stepIndex++;
        AnimateStep(_stepList[_stepIndex]);
        // At index 3 of 5 the skip button fades out, so skipping is offered only while at least
        // two steps are still hidden.
        if (_stepIndex == _stepList.Count - 2)
        {
            FadeOutSkipButton();
        }
    }

    protected void AnimateStep(InstructionsStepReferences step, bool ignoreGotItButton = false)
    {
        step.canvasGroup.alpha      = 0f;
        step.canvasGroup.blocksRaycasts = true;
        step.canvasGroup.DOFade(1f, _stepFadeInValues);

        if (!ignoreGotItButton)
        {
            _gotItButton.image.rectTransform.DOAnchorPos(step.buttonPoint.anchoredPosition, _moveButtonValues).OnComplete(HandleAnimationComplete);
            if (_stepIndex == _stepList.Count - 1)
            {
                _gotItButton.image.DOColor(_gotItButtonColor, _colorButtonValues);
                _nextButtonText.DOFade(0f, _textFadeValues.duration);
                _nextButtonEndText.DOFade(1f, _textFadeValues.duration);
            }
        }
    }

    protected void HandleAnimationComplete()
    {
        SetInteractable(true);
    }

    protected void FadeOutSkipButton()
    {
        // Listeners are removed first so a tap during the fade does nothing. The button is
        // deactivated once the image fade completes.
        _skipButton.onClick.RemoveAllListeners();
        _skipButton.image.DOFade(0f, _textFadeValues).OnComplete(HandleFadeOutSkipComplete);
        _skipButtonText.DOFade(0f, _textFadeValues.duration);
    }

    protected void HandleFadeOutSkipComplete()
    {
        _skipButton.gameObject.SetActive(false);
    }

    protected void FadeOutNextButton()
    {
        _gotItButton.image.DOFade(0f, _textFadeValues);
        _nextButtonText.DOFade(0f, _textFadeValues.duration);
    }
}
