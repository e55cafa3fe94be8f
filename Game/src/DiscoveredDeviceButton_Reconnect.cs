/*
 * Device button variant whose Init runs the base setup and then a text-resizing step.
 */
using TMPro;
using UnityEngine;

public class DiscoveredDeviceButton_Reconnect : DiscoveredDeviceButton {
	public override void Init(SOLBEZODiscoveredDevice device) {
		base.Init(device);
		ResizeTextComponent();
	}

	protected void ResizeTextComponent() {

	}
}
