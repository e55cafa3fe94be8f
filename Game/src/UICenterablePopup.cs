/*
 * An abstract popup base that scales its window by a value from the popup config, looked up per
 * display and per product category. On display-role devices it also centres the window vertically
 * and places or hides the close button. EnterScreen applies the scale before the base entry and
 * positions the window after it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public abstract class UICenterablePopup : UIPopup
{
    [HeaderAttribute("References For Centering (UICenterablePopup)")]
    [SerializeField] protected RectTransform _popupWindow = null;

    [HeaderAttribute("Platform-dependent Scaling (UICenterablePopup)")]
    [SerializeField] protected bool _dontApplyPlatformDependentScaling = false;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    { 
        PlatformDependentScaling();
        
        base.EnterScreen(screenFlowState);
        
        CenteringAndCloseButtonSettings(); 
    }

    protected void PlatformDependentScaling()
    {
        // When this is set, the window keeps its authored scale, and
        // ShouldUsePersonalComputerScaleSettings returns false as well.
        if (!_dontApplyPlatformDependentScaling)
        {
            _popupWindow.transform.localScale = Vector3.one * MainController.Singleton().popupConfig.GetPopupScale(_displayType, SOLBEZO.GetProductCategory());
        }
    }

    protected bool ShouldUsePersonalComputerScaleSettings()
    {
        return SOLBEZO.IsPersonalComputer() && !_dontApplyPlatformDependentScaling;
    }

    protected void CenteringAndCloseButtonSettings()
    {
        // Only display-role state machines reposition the window; other roles keep its authored
        // position.
        if (_screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
        {
            _popupWindow.anchoredPosition = new Vector2(_popupWindow.anchoredPosition.x, 0);

            if (_closeButton != null)
            {
                if (ShouldUsePersonalComputerScaleSettings())
                {
                    float popupScale = MainController.Singleton().popupConfig.GetPopupScale(_displayType, SOLBEZO.GetProductCategory());
                    // A close button inside the window already inherits the window's scale, so
                    // only a button outside it is scaled directly.
                    bool closeButtonOutsidePopup = !_closeButton.transform.IsChildOf(_popupWindow);

                    if (closeButtonOutsidePopup)
                    {
                        _closeButton.image.rectTransform.localScale = Vector3.one * popupScale;
                    }

                    float closeButtonHeight = _closeButton.image.rectTransform.sizeDelta.y * popupScale;
                    float scaledPopupHeight = _popupWindow.sizeDelta.y * popupScale;

                    // The window moves up by half the scaled button height so that the window and
                    // the button together stay centred.
                    _popupWindow.anchoredPosition = new Vector2(_popupWindow.anchoredPosition.x, closeButtonHeight / 2);

                    if (closeButtonOutsidePopup)
                    {
                        // Places the button just under the window, assuming centred pivots.
                        // Example: scale 1.5, window height 400 and button height 80 give a button
                        // height of 120, a scaled window of 600, a window y of 60, and a button y
                        // of 60 - 300 - 60 = -300.
                        _closeButton.image.rectTransform.anchoredPosition = new Vector2(_closeButton.image.rectTransform.anchoredPosition.x, _popupWindow.anchoredPosition.y - (scaledPopupHeight / 2) - (closeButtonHeight / 2));
                    }
                }
                else if (SOLBEZO.HasLocalSecondaryDisplay())
                {
                    // With a local secondary display the whole button is deactivated; otherwise
                    // only its image is disabled and the GameObject stays active.
                    _closeButton.gameObject.SetActive(false);
                }
                else
                {
                    _closeButton.image.enabled = false;
                }
            }
        }
    }
}
