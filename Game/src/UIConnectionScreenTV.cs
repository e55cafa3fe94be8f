/*
 * Runs the TV connection screen's opening animation and tracks the devices found during discovery.
 * The animator is initialised on entry, resumed when the screen is enabled and paused when it is
 * disabled. Each discovered device goes into a list and gets a matchmaking-timeout handler, which
 * unsubscribes and removes that device. On exit, every device still listed is unsubscribed, then
 * the list and the pending target are cleared, so no handler outlives the visit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIConnectionScreenTV : UIConnectionScreen
{
	[Header("References")]
	[SerializeField] protected TVOpeningAnimator _tvOpeningAnimator;
	[SerializeField] protected bool _printDebugInfo;

	[Header("Config")]
	[SerializeField] protected float _deviceConfirmationTime = 1f;

	protected float _deviceConfirmationTimer;
	protected SOLBEZODiscoveredDevice _pendingConnectionTarget;
	/// <summary>
	/// Holds the devices still subscribed to OnMatchmakingTimeout; an entry leaves on its own
	/// timeout, or all remaining entries leave in ExitScreen.
	/// </summary>
	private List<SOLBEZODiscoveredDevice> _discoveredDevices = new List<SOLBEZODiscoveredDevice>();

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		_tvOpeningAnimator.Init();
	}
	public override void EnableScreen()
	{
		base.EnableScreen();

		_tvOpeningAnimator.Resume();
	}
	public override void DisableScreen()
	{
		base.DisableScreen();

		_tvOpeningAnimator.Pause();
	}

	protected override void AddDiscoveredDevice(SOLBEZODiscoveredDevice device)
	{
		_discoveredDevices.Add(device);
		// Adding the same device twice also subscribes twice; each timeout or exit pass removes
		// one list entry and one subscription.
		device.OnMatchmakingTimeout += HandleDeviceMatchmakingTimeout;
	}
	protected void HandleDeviceMatchmakingTimeout(SOLBEZODiscoveredDevice device)
	{
		//Cleans up if device timed out
		device.OnMatchmakingTimeout -= HandleDeviceMatchmakingTimeout;
		_discoveredDevices.Remove(device);
	}

	public override void ExitScreen()
	{
		base.ExitScreen();
		//Cleans up in case the screen was backed out while it was still trying to match with a device
		for (int i = 0; i < _discoveredDevices.Count; i++)
		{
			// The devices may outlive this screen, so each must be unsubscribed before Clear, or a
			// later timeout would still call into it.
			_discoveredDevices[i].OnMatchmakingTimeout -= HandleDeviceMatchmakingTimeout;
		}
		_discoveredDevices.Clear();
		_pendingConnectionTarget = null;
	}
}
