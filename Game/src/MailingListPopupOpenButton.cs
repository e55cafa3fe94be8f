/*
 * On a click, records an analytics tap for the mailing-list open button on the device home screen,
 * then pushes the signup popup state onto the screen-flow state machine chosen by _displayType.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailingListPopupOpenButton : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Button _mailingListButton;

    private void Start()
    {
        _mailingListButton.onClick.AddListener(HandleMailingListButtonClicked);
    }

    protected void HandleMailingListButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.mailingListOpen, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input, null);
        ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateMailingListSignupPopup());
    }
}
