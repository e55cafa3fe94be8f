/*
 * Keeps a static flag for whether the device reaches the network over a local area network. The
 * flag is set on Awake from the current reachability and updated from the internet accessibility
 * timer's NetworkChanged event. OnWifiConnectedChanged is raised only when the value flips.
 */
using System;
using UnityEngine;

public class SOLBEZOWifiHelper : MonoBehaviour
{
	protected static bool _wifiConnected = false;
	public static Action<bool> OnWifiConnectedChanged = (bool a) => { };
	protected InternetAccessibilityTimer _internetAccessibilityTimer;

	public static bool wifiConnected
	{
		get
		{
			return _wifiConnected;
		}
	}

	private void Awake()
	{
		name = GetType().ToString();
		_internetAccessibilityTimer = MainController.Singleton().internetAccessibilityTimer;
		_wifiConnected = ReachableViaLAN(Application.internetReachability);
		_internetAccessibilityTimer.NetworkChanged += HandleInternetReachabilityChanged;
	}

	private void OnDestroy()
	{
		// The handler is removed from the shared timer so a destroyed helper no longer receives
		// network changes.
		_internetAccessibilityTimer.NetworkChanged -= HandleInternetReachabilityChanged;
		_internetAccessibilityTimer = null;
	}

	protected void HandleInternetReachabilityChanged(NetworkReachability reachability)
	{
		bool isConnected = ReachableViaLAN(reachability);
		// A change between two non-LAN states, such as mobile data to none, leaves the flag false
		// and only logs.
		if (_wifiConnected != isConnected)
		{
			_wifiConnected = isConnected;
			OnWifiConnectedChanged(_wifiConnected);
		}
		else if (_wifiConnected)
		{
			Debug.LogError("Wifi Connected Event Fired when we already thought it was connected");
		}
		else if (!_wifiConnected)
		{
			Debug.LogError("Wifi Disconnected Event Fired when we already thought it was disconnected");
		}
	}

	protected bool ReachableViaLAN(NetworkReachability reachability)
	{
		// Mobile data counts as not connected; only ReachableViaLocalAreaNetwork yields true.
		return reachability == NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
