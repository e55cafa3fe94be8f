/*
 * On set-top boxes, the credits wait a fixed delay after the popup enters and then scroll down
 * steadily until the scrollbar reaches 0. Other devices do not auto-scroll.
 */
using UnityEngine;

/// <summary>
/// Popup to display the TriviaNation credits.
/// </summary>
public class UICreditsPopup : UISlidingPopup
{
    [Header("Scrolling Settings (Apple TV Only)")]
    [SerializeField]
    protected float _secondsBeforeScrolling = 2f;
    [SerializeField]
    protected float _scrollPercentagePerSecond = 0.015f;

    protected float _counter;
    protected bool _shouldScroll;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        _shouldScroll = SOLBEZO.IsSetTopBox();
    }

    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);
        if (_shouldScroll)
        {
            if (_counter < _secondsBeforeScrolling)
            {
                _counter += Time.deltaTime;
            }
            else if (_internalPopupScrollRect.verticalScrollbar.value > 0f)
            {
                // Lowers the scrollbar value toward 0, where the branch stops. At the default
                // 0.015 per second, a full run from 1 to 0 takes about 67 seconds.
                _internalPopupScrollRect.verticalScrollbar.value -= _scrollPercentagePerSecond * Time.deltaTime;
            }
        }
    }
}
