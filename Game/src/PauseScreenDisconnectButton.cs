/*
 * Disconnect button that, after the base setup, shows the connected device's display name when the
 * button is available and a network layer is active.
 */
using UnityEngine;
using TMPro;
using Photon.Realtime;

public class PauseScreenDisconnectButton : PauseScreenButton
{
	[Header("Disconnect Button References")]
	[SerializeField]
	protected TextMeshProUGUI _deviceText;

	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		base.Initialize(pauseMenu, displayType);

		if (_available && SOLBEZO.IsNetworkLayerActive())
		{
			_deviceText.text = SOLBEZO.GetConnectedDeviceOption().deviceDisplayName;
		}
	}
}
