/*
 * An abstract sliding popup that scrolls itself on set-top boxes only. It waits
 * _secondsBeforeScrolling and then moves its inner scroll rect's vertical scrollbar value toward 0
 * at a fixed rate until it gets there.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public abstract class UIAutoScrollingPopup : UISlidingPopup
{
    [Header("Scrolling Settings (Apple TV Only)")]
    [SerializeField] protected float _secondsBeforeScrolling = 2.0f;
    [SerializeField] protected float _scrollPercentagePerSecond = 0.015f;

    protected float _counter = 0f;
    protected bool _shouldScroll = false;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Decided once per entry; other devices never auto-scroll.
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
            else if (_internalPopupScrollRect.verticalScrollbar.value > 0.0f)
            {
                // The rate is a fraction of the scrollbar per second: 0.015 takes about 67 seconds
                // to go from 1 to 0. It uses Time.deltaTime, not the deltaTime parameter.
                _internalPopupScrollRect.verticalScrollbar.value -= _scrollPercentagePerSecond * Time.deltaTime;
            }
        }
    }
}
