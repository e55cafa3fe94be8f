/*
 * Sign-up panel that slides between a collapsed (half) and fully open position to collect an email
 * address. Start initializes the form, wires buttons and form events, and snaps to the half
 * position. ShowFull and ShowHalf both go through AnimateWidgetToPoint, which moves _widgetParent
 * to _fullPoint or _halfPoint and blocks interaction until HandleTransitionComplete; they also
 * show or hide the close button, scrim and bottom contents. _isFullyOpen guards against repeating
 * a transition, and _hasAddedEmailAndNotYetReopenedWidget picks the "sign up" or "all set" top
 * group and whether the open button appears after a valid submit.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MailingListSignupWidget : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected MailingListSignupForm _signupForm;
    [SerializeField] protected CanvasGroup _canvasGroup;
    [SerializeField] protected Image _scrim;
    [SerializeField] protected RectTransform _widgetParent;
    [SerializeField] protected Button _openWidgetButton;
    [SerializeField] protected Button _addAnotherEmailButton;
    [SerializeField] protected RectTransform _closeButtonParent;
    [SerializeField] protected Button _closeButton;
    [SerializeField] protected Image _closeButtonImage;
    [SerializeField] protected CanvasGroup _submitButtonCanvasGroup;
    [SerializeField] protected CanvasGroup _topContentsCanvasGroupSignUp;
    [SerializeField] protected CanvasGroup _topContentsCanvasGroupAllSet;
    [SerializeField] protected CanvasGroup _bottomContentsCanvasGroup;



    [Header("Settings")]
    [SerializeField] protected int _inputFieldCaretWidth;
    [SerializeField] protected DOTweenValues _animateOutValues;
    [SerializeField] protected RectTransform _halfPoint;
    [SerializeField] protected RectTransform _fullPoint;
    [SerializeField] protected DOTweenValues _animateInValues;
    [SerializeField] protected RectTransform _closeButtonParentHiddenPoint;
    [SerializeField] protected RectTransform _closeButtonParentVisiblePoint;
    [SerializeField] protected DOTweenValues _animateOutCloseButtonValues;
    [SerializeField] protected DOTweenValues _animateInCloseButtonValues;
    [SerializeField] protected DOTweenValues _fadeCloseButtonValues;
    [SerializeField] protected DOTweenValues _fadeScrimValues;
    [SerializeField] protected float _scrimOpacity;
    [SerializeField] protected DOTweenValues _fadeBottomContentsValues;
    [SerializeField] protected float _inactiveSubmitButtonAlpha;

    /// <summary>
    /// Current panel slide, kept so a new transition can kill it.
    /// </summary>
    protected Tween _currentTween;
    protected bool _disableInputUntilNextTransitionComplete;
    protected bool _isFullyOpen;
    protected bool _hasAddedEmailAndNotYetReopenedWidget;

    private void Start()
    {
        _signupForm.Initialize(MainController.Singleton().mailingListConfig.apiKeyPlayerSelectWidget);
        _widgetParent.gameObject.SetActive(true);
        _scrim.gameObject.SetActive(false);
        _bottomContentsCanvasGroup.alpha = 0f;
        _signupForm.emailInputField.caretWidth = _inputFieldCaretWidth;

        _openWidgetButton.onClick.AddListener(HandleOpenWidgetButtonClicked);
        _addAnotherEmailButton.onClick.AddListener(HandleAddAnotherEmailButtonClicked);
        _closeButton.onClick.AddListener(HandleCloseButtonPressed);
        _signupForm.OnEmailFieldUpdated += HandleEmailFieldUpdated;
        _signupForm.OnSubmitEmailPressed += HandleSubmitEmailPressed;
        // Snapping bypasses ShowHalf's open-state check, which is false at this point.
        ShowHalf(true);
    }

    public void ShowHalf(bool snapToPoint)
    {
        // A non-snap call while already collapsed does nothing.
        if (_isFullyOpen || snapToPoint)
        {
            AnimateWidgetToPoint(false, snapToPoint);
            HideCloseButtonAndQuestionButton();
            // After a valid submit the open button stays hidden and the "all set" group is shown
            // instead.
            if (!_hasAddedEmailAndNotYetReopenedWidget)
            {
                _openWidgetButton.gameObject.SetActive(true);
            }
            ShowProperTopContentsGroup(snapToPoint, !_hasAddedEmailAndNotYetReopenedWidget);
        }
    }

    public void ShowFull(bool cameFromAddAnotherEmailButton)
    {
        if (!_isFullyOpen)
        {
            if (cameFromAddAnotherEmailButton)
            {
                AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.mailingListOpenAddAnother, AnalyticsManager.ScreenName.playerSelectScreen, SOLBEZODeviceRole.Input, null);
            }
            else
            {
                AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.mailingListOpen, AnalyticsManager.ScreenName.playerSelectScreen, SOLBEZODeviceRole.Input, null);
            }
            // Reopening clears the submitted state, so the next collapse shows the sign-up group
            // and the open button again.
            _hasAddedEmailAndNotYetReopenedWidget = false;
            ShowCloseButtonAndQuestionButton();
            AnimateWidgetToPoint(true, false);
            _openWidgetButton.gameObject.SetActive(false);
            ShowProperTopContentsGroup(false, true);
        }
    }

    protected void ShowProperTopContentsGroup(bool snapToPoint, bool showSignUpCanvasGroup)
    {
        CanvasGroup canvasGroupToShow = showSignUpCanvasGroup ? _topContentsCanvasGroupSignUp : _topContentsCanvasGroupAllSet;
        CanvasGroup canvasGroupBeingHidden = showSignUpCanvasGroup ? _topContentsCanvasGroupAllSet : _topContentsCanvasGroupSignUp;
        // The hidden group is deactivated at once, so its fade-out is never seen; only the fade-in
        // of the shown group is visible.
        canvasGroupToShow.gameObject.SetActive(true);
        canvasGroupBeingHidden.gameObject.SetActive(false);
        if (snapToPoint)
        {
            canvasGroupToShow.alpha = 1f;
            canvasGroupBeingHidden.alpha = 0f;
        }
        else
        {
            canvasGroupToShow.DOFade(1f, _fadeBottomContentsValues);
            canvasGroupBeingHidden.DOFade(0f, _fadeBottomContentsValues);
        }
    }


    protected void AnimateWidgetToPoint(bool openingToFull, bool snapToPoint)
    {
        // A killed tween does not run its OnComplete, so input is re-enabled only by the
        // transition that replaces it.
        if (_currentTween != null)
        {
            _currentTween.Kill();
        }
        // Refreshes the submit button's alpha for whatever text the field holds now.
        HandleEmailFieldUpdated(_signupForm.emailInputField.text);

        DisableInputUntilNextTransitionComplete();
        RectTransform rectTransformTarget = GetTargetRect(openingToFull);
        if (!snapToPoint)
        {
            _currentTween = _widgetParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(rectTransformTarget, _widgetParent), GetProperDOTweenValues(openingToFull));
            _currentTween.OnComplete(HandleTransitionComplete);
        }
        else
        {
            _widgetParent.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(rectTransformTarget, _widgetParent);
            HandleTransitionComplete();
        }

        // On the snap path HandleTransitionComplete has already run above, so it read the previous
        // open state, not this one.
        _isFullyOpen = openingToFull;
    }

    protected RectTransform GetTargetRect(bool openingToFull)
    {
        RectTransform targetRect = null;
        if (openingToFull)
        {
            targetRect = _fullPoint;
        }
        else
        {
            targetRect = _halfPoint;
        }
        return targetRect;
    }

    protected DOTweenValues GetProperDOTweenValues(bool openingToFull)
    {
        DOTweenValues values = new DOTweenValues();

        if (openingToFull)
        {
            values = _animateInValues;
        }
        else
        {
            values = _animateOutValues;
        }

        return values;
    }

    protected void HandleTransitionComplete()
    {
        // Acts once per transition, since the flag is cleared here and set again only by
        // DisableInputUntilNextTransitionComplete.
        if (_disableInputUntilNextTransitionComplete)
        {
            _canvasGroup.interactable = true;
            // After collapsing, the typed email is cleared and the scrim object is switched off
            // once its fade has had the slide's time.
            if (!_isFullyOpen)
            {
                _signupForm.emailInputField.text = string.Empty;
                _scrim.gameObject.SetActive(false);
            }
            _disableInputUntilNextTransitionComplete = false;
        }
    }

    protected void HandleOpenWidgetButtonClicked()
    {
        ShowFull(false);
    }

    protected void HandleAddAnotherEmailButtonClicked()
    {
        ShowFull(true);
    }

    protected void HandleCloseButtonPressed()
    {
        // Ignores presses while collapsed, since the button can still be pressed during its hide
        // animation until it is disabled.
        if (_isFullyOpen)
        {
            AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.mailingListClose, AnalyticsManager.ScreenName.playerSelectScreen, SOLBEZODeviceRole.Input, null);
            ShowHalf(false);
        }
    }

    protected void DisableInputUntilNextTransitionComplete()
    {
        _canvasGroup.interactable = false;
        _disableInputUntilNextTransitionComplete = true;
    }

    protected void ShowCloseButtonAndQuestionButton()
    {
        _closeButton.enabled = true;
        _closeButtonParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_closeButtonParentVisiblePoint, _closeButtonParent), _animateInCloseButtonValues);
        _closeButtonImage.DOFade(1f, _fadeCloseButtonValues);
        _scrim.gameObject.SetActive(true);
        _scrim.DOFade(_scrimOpacity, _fadeScrimValues);
        _bottomContentsCanvasGroup.DOFade(1f, _fadeBottomContentsValues);
        // Focuses the email field so typing can start as soon as the panel opens.
        _signupForm.emailInputField.ActivateInputField();
    }

    protected void HideCloseButtonAndQuestionButton()
    {
        _closeButton.enabled = false;
        _closeButtonParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_closeButtonParentHiddenPoint, _closeButtonParent), _animateOutCloseButtonValues);
        _closeButtonImage.DOFade(0f, _fadeCloseButtonValues);
        _scrim.DOFade(0f, _fadeScrimValues);
        _bottomContentsCanvasGroup.DOFade(0f, _fadeBottomContentsValues);
        _signupForm.emailInputField.DeactivateInputField();
    }

    protected void HandleEmailFieldUpdated(string text)
    {
        // Full alpha marks a valid email; any other text dims the submit button to
        // _inactiveSubmitButtonAlpha.
        if (_signupForm.IsValidEmail(text))
        {
            _submitButtonCanvasGroup.alpha = 1f;
        }
        else
        {
            _submitButtonCanvasGroup.alpha = _inactiveSubmitButtonAlpha;
        }
    }

    protected void HandleSubmitEmailPressed(bool isValidEmail)
    {
        if (isValidEmail)
        {
            // Set before ShowHalf so the collapse shows the "all set" group and keeps the open
            // button hidden.
            _hasAddedEmailAndNotYetReopenedWidget = true;
            AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.emailAddressSubmit, AnalyticsManager.ScreenName.playerSelectScreen, SOLBEZODeviceRole.Input, null);
            if (_isFullyOpen)
            {
                ShowHalf(false);
            }
        }
    }
}
