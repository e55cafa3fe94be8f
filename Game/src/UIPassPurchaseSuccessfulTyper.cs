/*
 * A popup shown after a pass purchase. It plays an envelope animation, then reveals the pass and a
 * back-to-game button. EnterScreen registers the instance for its display, sets up the launcher
 * buttons, shows the in-progress object and hides the completion group. After a delay,
 * AnimateEnvelope reports the state over the network layer when it is active and slides the
 * envelope away. ActivateInput fills in the pass and fades in the completion group; the back
 * button syncs pass info, reports pack select and moves there.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIPassPurchaseSuccessfulTyper : UIPopup
{
    [Header("References")]
    [SerializeField] protected GameObject _animationInProgressObject = null;
    [SerializeField] protected CanvasGroup _animationCompleteCanvasGroup = null;
    [SerializeField] protected Button _backToGameButton = null;
    [SerializeField] protected Image _passImage = null;
    [SerializeField] protected TextMeshProUGUI _passText = null;
    [SerializeField] protected string _passNameReplacementText = null;

    [Header("Settings")]
    [SerializeField] protected DOTweenValues _fadeInAnimationCompleteValues;

    [Header("Intro Animation References")]
    [SerializeField] protected RectTransform _envelopeObject = null;
    [SerializeField] protected RectTransform _envelopeOffscreenPoint = null;

    [Header("Intro Animation Settings")]
    [SerializeField] protected float _delayBeforeAnimateEnvelope = 0;
    [SerializeField] protected DOTweenValues _animateEnvelopeValues;

    [SerializeField] protected List<InteractableLauncherButton> _interactableLauncherButtons = new List<InteractableLauncherButton>();

    /// <summary>
    /// One instance per display type, set in EnterScreen and returned by Doubleton; it is null
    /// until a popup for that display has entered.
    /// </summary>
    protected static UIPassPurchaseSuccessfulTyper _doubletonPrimary = null;
    protected static UIPassPurchaseSuccessfulTyper _doubletonSecondary = null;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }

        for (int i = 0; i < _interactableLauncherButtons.Count; i++)
        {
            // Each launcher button receives the display type and its index in the list.
            _interactableLauncherButtons[i].Setup(_displayType, i);
        }

        _backToGameButton.onClick.AddListener(HandleBackToGameButtonPressed);

        _animationInProgressObject.SetActive(true);
        _animationCompleteCanvasGroup.gameObject.SetActive(false);
        // Alpha starts at 0 so that the DOFade to 1 in ActivateInput fades in from invisible.
        _animationCompleteCanvasGroup.alpha = 0;

        // The envelope animation is deferred by _delayBeforeAnimateEnvelope.
        DOTweenInvoke(AnimateEnvelope, _delayBeforeAnimateEnvelope);
    }

    public void ActivateInput()
    {
        _passImage.sprite = MainController.Singleton().passConfig.GetSpriteForPassType(PassManager.Singleton().GetActivePassType());
        // Replaces the placeholder with a fixed phrase; string.Replace throws if
        // _passNameReplacementText is null or empty.
        _passText.text = _passText.text.Replace(_passNameReplacementText, "ON THIS DEVICE");
        _animationCompleteCanvasGroup.gameObject.SetActive(true);
        _animationCompleteCanvasGroup.DOFade(1, _fadeInAnimationCompleteValues);

        Input.multiTouchEnabled = true;
    }

    protected void HandleBackToGameButtonPressed()
    {
        PassManager.Singleton().SyncPassInfoToOtherDevice();
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePackSelect();
        ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStatePackSelect());
    }

    protected void AnimateEnvelope()
    {
        // Without an active network layer the state is not reported, but the envelope still
        // animates.
        if (SOLBEZO.IsNetworkLayerActive())
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePassPurchaseSuccessful();
        }

        // The target is the offscreen point, converted by RectTransformHelper into an anchored
        // position for the envelope.
        _envelopeObject.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_envelopeOffscreenPoint, _envelopeObject), _animateEnvelopeValues);
    }

    public static UIPassPurchaseSuccessfulTyper Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Any display type other than Primary maps to the secondary instance.
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
}
