/*
 * Shows reconstruction progress with a bar and percentage that ease toward a target set by
 * UpdateConnectionFeedback. While shown, one instance per display type is kept in static fields
 * that Doubleton returns. Each UpdateScreen frame moves the fill toward the target and prints the
 * truncated percent.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIReconstructionFeedbackPopup : UIScalingPopup
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI _percentageText;
    [SerializeField] protected Image _loadingBarFill;
    [SerializeField] protected Button _quitButton;

    [Header("Settings")]
    [SerializeField] protected float _loadingBarLerpRate;

    public Action OnCloseButtonPressed = () => { };

    protected float _targetLoadingBarFillAmount;

    /// <summary>
    /// Static slots filled on entry according to display type, so other code can reach the instance
    /// that is showing.
    /// </summary>
    protected static UIReconstructionFeedbackPopup _doubletonPrimary;
    protected static UIReconstructionFeedbackPopup _doubletonSecondary;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        if (_displayType == SOLBEZODisplayType.Primary)
            _doubletonPrimary = this;
        else
            _doubletonSecondary = this;

        _percentageText.text = "0%";
        _loadingBarFill.fillAmount = _targetLoadingBarFillAmount = 0;

        _quitButton.onClick.AddListener(HandleCloseButtonPressed);
    }

    public override void ExitScreen()
    {
        _quitButton.onClick.RemoveListener(HandleCloseButtonPressed);

        // The primary slot is cleared only if this instance still holds it; the secondary slot is
        // cleared in every case.
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            if (this == Doubleton(_displayType))
                _doubletonPrimary = null;
        }
        else
            _doubletonSecondary = null;

        base.ExitScreen();
    }

    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);

        // Exponential approach. With fill 0, target 1, rate 5 and a 0.02 s frame, the fill becomes
        // 0.1. Once rate times delta reaches 1, Lerp clamps and the fill jumps straight to the
        // target.
        _loadingBarFill.fillAmount = Mathf.Lerp(_loadingBarFill.fillAmount, _targetLoadingBarFillAmount,
                                                Time.deltaTime * _loadingBarLerpRate);

        // The cast truncates, so 0.999 shows 99%.
        _percentageText.text = string.Format("{0}%", (int)(_loadingBarFill.fillAmount * 100));
    }

    public void UpdateConnectionFeedback(float connectionPercent)
    {
        // Expects a fraction from 0 to 1; e.g. 0.5 shows 50% once the bar catches up.
        _targetLoadingBarFillAmount = connectionPercent;
    }

    protected override void HandleCloseButtonPressed()
    {
        OnCloseButtonPressed();
        base.HandleCloseButtonPressed();
    }

    public void FailOut()
    {
        DoOutroAnimation();
    }

    public static UIReconstructionFeedbackPopup Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
}
