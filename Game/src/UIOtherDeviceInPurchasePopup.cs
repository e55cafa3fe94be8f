/*
 * Labels a scaling popup with the device on the other end. It shows this device's name when a
 * local secondary display exists, and otherwise the connected device's display name in upper case.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIOtherDeviceInPurchasePopup : UIScalingPopup {

	[Header("References")]
	[SerializeField] protected DeviceIcon _connectedDeviceImage;
	[SerializeField] protected TextMeshProUGUI _connectedDeviceText;

    public UIOtherDeviceInPurchasePopup()
    {
    }

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		// Runs after the base entry, on every entry.
		Init();
	}

	protected void Init()
	{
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
	}
}
