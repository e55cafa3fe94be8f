/*
 * Shows a scrim and the connected device's name while the other device is paused, and always
 * animates in on entry. EnterScreen records this instance per display type, so other code can find
 * it through Doubleton. That code can then call ClosePopup, which fades out, slides the text down
 * and removes this popup's state from its display's state machine.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Holds the logic to handle a popup presented to the user when we're locally waiting for the other device to leave its pause.
public class UIOtherDeviceInPausePopup : UIPopup
{
	[Header("References")]
	[SerializeField] protected Image _scrim;
	[SerializeField] protected RectTransform _textParent;
	[SerializeField] protected CanvasGroup _textParentCanvasGroup;
	[SerializeField] protected DeviceIcon _connectedDeviceImage;
	[SerializeField] protected TextMeshProUGUI _connectedDeviceText;

	[Header("Animations")]
	[SerializeField] protected float _fadeTime;
	[SerializeField] protected Ease _fadeEase;
	[SerializeField] protected float _textMoveDistance;
	[SerializeField] protected float _textMoveTime;
	[SerializeField] protected Ease _textMoveInEase;
	[SerializeField] protected Ease _textMoveOutEase;

	// STATICS
	static private UIOtherDeviceInPausePopup _doubletonPrimary;
	static private UIOtherDeviceInPausePopup _doubletonSecondary;

	#region UINativeMobilePopup Functions

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		// Added before base.EnterScreen, so the scrim is in the background layer list during the
		// base entry.
		_backgroundLayers.Add(_scrim.rectTransform);

		base.EnterScreen(screenFlowState);

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			_doubletonPrimary = this;
		}
		else
		{
			_doubletonSecondary = this;
		}

		AnimateIn();
	}

	public override void ExitScreen()
	{
		base.ExitScreen();
	}

	#endregion

	#region Animation Functions
		
	// Animation for showing this popup.
	protected void AnimateIn()
	{
		// A local secondary display means the label names this device; otherwise it names the
		// connected device in upper case.
		if (SOLBEZO.HasLocalSecondaryDisplay())
		{
			_connectedDeviceText.text = DeviceHelper.GetDeviceName();
			_connectedDeviceImage.SetupDeviceIcon(false, false, true);
		}
		else
		{
			_connectedDeviceText.text = SOLBEZO.GetConnectedDeviceOption().deviceDisplayName.ToUpper();
			_connectedDeviceImage.SetupDeviceIcon(true, false, true);
		}
		
		// From runs both fades from alpha 0 up to the alpha authored in the prefab.
		_scrim.DOFade(0f, _fadeTime).From().SetEase(_fadeEase);
		_textParentCanvasGroup.DOFade(0f, _fadeTime).From().SetEase(_fadeEase);   
		// The text is offset down and then slid up by a relative amount: y 40 with distance 25
		// starts at 15 and ends at 40.
		_textParent.anchoredPosition = new Vector2(_textParent.anchoredPosition.x, _textParent.anchoredPosition.y - _textMoveDistance);
		_textParent.DOAnchorPosY(_textMoveDistance, _textMoveTime).SetRelative().SetEase(_textMoveInEase);
	}

	// Public function to allow hiding of this popup when connections are restored.
	public void ClosePopup()
	{
		_scrim.DOFade(0f, _fadeTime).SetEase(_fadeEase);
		_textParentCanvasGroup.DOFade(0f, _fadeTime).SetEase(_fadeEase);
		// Removal waits only on the text move, not on the fades.
		_textParent.DOAnchorPosY(-_textMoveDistance, _textMoveTime).SetRelative().SetEase(_textMoveOutEase).OnComplete(HandleAnimateOutComplete);
	}

	protected void HandleAnimateOutComplete()
	{
		ScreenFlowStateMachine.Doubleton(_displayType).RemoveState(_screenFlowState);
	}

	#endregion

	public static UIOtherDeviceInPausePopup Doubleton(SOLBEZODisplayType myDisplayType)
	{
		// Null until a popup of that display type has entered.
		return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
	}

}
