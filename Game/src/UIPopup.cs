/*
 * Base popup with an optional close button. On enter the button is hidden for VideoStreamReceiver
 * products and wired up otherwise. Its listeners are removed on exit or on the first press, and a
 * press raises OnPopupClosed.
 */
using UnityEngine;

public abstract class UIPopup : UIScreen
{
    [Header("Optional Popup References (UIPopup)")]
	[SerializeField] protected CloseButton _closeButton = default;

    public System.Action OnPopupClosed = () => { };
    
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

		if (_closeButton != null)
		{
			if(screenFlowState.screenFlowStateMachine.productCategory == SOLBEZOProductCategory.VideoStreamReceiver)
			{
				_closeButton.gameObject.SetActive(false);
			}
			else
			{
				_closeButton.onClick.AddListener(HandleCloseButtonPressed);
			}
		}
    }

    public override void ExitScreen()
    {
        if (_closeButton != null)
        {
            _closeButton.onClick.RemoveAllListeners();
        }

        base.ExitScreen();
    }

	/// <summary>
	/// Listeners are removed before OnPopupClosed is raised, so repeat taps before the popup closes
	/// do nothing. Overrides must call base to raise the event.
	/// </summary>
	protected virtual void HandleCloseButtonPressed()
	{
		if(_closeButton != null)
		{
			_closeButton.onClick.RemoveAllListeners();
		}
		OnPopupClosed();
	}
}
