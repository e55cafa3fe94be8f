/*
 * Shows a scrim and a label naming the connected device, with an action text, while the other
 * device has a native dialogue open. SetupPopup must run before EnterScreen, which records this
 * instance per display type, fills the visuals and animates in only if asked. Other code finds the
 * popup through Doubleton and calls ClosePopup, which animates out and then removes the popup's
 * own state from its display's state machine.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Holds the logic to handle a popup presented to the user when we're locally waiting for the other device to close a native popup.
public class UIOtherDeviceInNativeDialoguePopup : UIPopup
{
	[Header("References")]
	[SerializeField] protected Image _scrim;
	[SerializeField] protected RectTransform _textParent;
	[SerializeField] protected CanvasGroup _textParentCanvasGroup;
	[SerializeField] protected DeviceIcon _connectedDeviceImage;
	[SerializeField] protected TextMeshProUGUI _connectedDeviceText;
	[SerializeField] protected TextMeshProUGUI _otherDeviceActionText;

	[Header("Animations")]
	[SerializeField] protected float _fadeTime;
	[SerializeField] protected Ease _fadeEase;
	[SerializeField] protected float _textMoveDistance;
	[SerializeField] protected float _textMoveTime;
	[SerializeField] protected Ease _textMoveInEase;
	[SerializeField] protected Ease _textMoveOutEase;

	// The data to set up the alert with.
	protected bool _animateIn;
	protected string _actionText;

	// STATICS
	static private UIOtherDeviceInNativeDialoguePopup _doubletonPrimary;
	static private UIOtherDeviceInNativeDialoguePopup _doubletonSecondary;

	#region UINativeMobilePopup Functions

	public void SetupPopup(bool animateIn, string actionText)
	{
		_animateIn = animateIn;
		_actionText = actionText;
	}

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		// Added before base.EnterScreen, so the scrim is already in the background layer list
		// while the base entry runs.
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

		SetupVisuals();

		// Without animation, the scrim and text appear at their authored alpha and position.
		if (_animateIn)
		{
			AnimateIn();
		}
	}

	public override void ExitScreen()
	{
		base.ExitScreen();
	}

	#endregion

	#region Animation Functions

	// Responsible for showing what device we're connected to.
	protected void SetupVisuals()
	{
		// With a local secondary display the label names this device; otherwise it names the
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
	
		_otherDeviceActionText.text = _actionText;
	}

	// Animation for showing this popup.
	protected void AnimateIn()
	{
		// From makes both fades start at alpha 0 and end at the alpha set in the prefab.
		_scrim.DOFade(0f, _fadeTime).From().SetEase(_fadeEase);
		_textParentCanvasGroup.DOFade(0f, _fadeTime).From().SetEase(_fadeEase);
		// The text is dropped by _textMoveDistance and then tweened back up by the same amount: at
		// y 100 with distance 30 it jumps to 70 and rises to 100.
		_textParent.anchoredPosition = new Vector2(_textParent.anchoredPosition.x, _textParent.anchoredPosition.y - _textMoveDistance);
		_textParent.DOAnchorPosY(_textMoveDistance, _textMoveTime).SetRelative().SetEase(_textMoveInEase);
	}

	// Public function to allow hiding of this popup when connections are restored.
	public void ClosePopup()
	{
		_scrim.DOFade(0f, _fadeTime).SetEase(_fadeEase);
		_textParentCanvasGroup.DOFade(0f, _fadeTime).SetEase(_fadeEase);
		// Only the text move has a completion callback, so the state is removed after
		// _textMoveTime even if the fades take longer.
		_textParent.DOAnchorPosY(-_textMoveDistance, _textMoveTime).SetRelative().SetEase(_textMoveOutEase).OnComplete(HandleAnimateOutComplete);
	}

	protected void HandleAnimateOutComplete()
	{
		ScreenFlowStateMachine.Doubleton(_displayType).RemoveState(_screenFlowState);
	}

	#endregion

	public static UIOtherDeviceInNativeDialoguePopup Doubleton(SOLBEZODisplayType myDisplayType)
	{
		// Returns null until a popup of that display type has entered.
		return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
	}

}
