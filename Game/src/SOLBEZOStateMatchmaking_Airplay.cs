/*
 * Airplay matchmaking waits for a mirrored second screen instead of discovering devices. Enter
 * subscribes to second-screen and Airplay-availability events, and to wifi events only while
 * reconnecting. Exit removes all of them. When mirroring is connected, TryToConnect builds a fixed
 * Airplay option and connects as server. While reconnecting it also needs wifi, and it marks
 * _hasReconnected.
 */
using System.Collections.Generic;


public class SOLBEZOStateMatchmaking_Airplay : SOLBEZOStateMatchmaking
{
	public SOLBEZOStateMatchmaking_Airplay() : base()
	{
	}
	
	public override void Enter()
	{
		HandleDeviceOptionsChanged();
		
		SOLBEZOAirplayHelper.OnSecondScreenConnected += HandleSecondScreenConnected;
		if(_manager.reconnecting)
		{
			// Wifi only counts while reconnecting, because TryToConnect checks it only in that
			// case.
			SOLBEZOWifiHelper.OnWifiConnectedChanged += HandleWifiStateChanged;
		}
		
		IOSVolumeManagerPlugin.Singleton().onAirplayAvailabilityChanged.AddListener(HandleAirplayAvailabilityChanged);
		
		base.Enter();
		
		// A screen that was already mirroring before Enter raises no new event, so the connection
		// conditions are checked once here.
		if((_manager.reconnecting && SOLBEZOWifiHelper.wifiConnected && SOLBEZOAirplayHelper.Singleton().mirroringConnected) ||
			(!_manager.reconnecting && SOLBEZOAirplayHelper.Singleton().mirroringConnected))
		{
			HandleSecondScreenConnected();
		}
	}
	
	public override void Exit()
	{
		SOLBEZOAirplayHelper.OnSecondScreenConnected -= HandleSecondScreenConnected;
		// Removed unconditionally; removing a handler that was never added to a C# event does
		// nothing.
		SOLBEZOWifiHelper.OnWifiConnectedChanged -= HandleWifiStateChanged;
		
		if(IOSVolumeManagerPlugin.Singleton() != null)
		{
			IOSVolumeManagerPlugin.Singleton().onAirplayAvailabilityChanged.RemoveListener(HandleAirplayAvailabilityChanged);
		}
		
		base.Exit();
	}
	
	/// <summary>
	/// The argument is unused. TryToConnect reads SOLBEZOWifiHelper.wifiConnected itself.
	/// </summary>
	protected void HandleWifiStateChanged(bool wifiConnected)
	{
		TryToConnect();
	}
	
	protected void HandleSecondScreenConnected()
	{
		TryToConnect();
	}
	
	protected void TryToConnect()
	{
		// Example: reconnecting with mirroring on but wifi off matches neither branch, so nothing
		// happens until a later wifi or screen event.
		if(_manager.reconnecting && SOLBEZOWifiHelper.wifiConnected && SOLBEZOAirplayHelper.Singleton().mirroringConnected)
		{
			SOLBEZODiscoveredDeviceOption airplayOption = GenerateAirplayDeviceOption();
			_hasReconnected = true;
			SOLBEZO.ConnectTo(airplayOption, true, false);
		}
		else if(!_manager.reconnecting && SOLBEZOAirplayHelper.Singleton().mirroringConnected)
		{
			SOLBEZODiscoveredDeviceOption airplayOption = GenerateAirplayDeviceOption();
			SOLBEZO.ConnectTo(airplayOption, true, false);
		}
	}
	
	public override void WifiAvailabilityChanged(bool available)
	{
		if(!available)
		{
			FailOut();
		}
		else
		{
			HandleDeviceOptionsChanged();
		}
	}

	protected void HandleAirplayAvailabilityChanged(bool available)
	{
		HandleDeviceOptionsChanged();
	}
	
	protected SOLBEZODiscoveredDeviceOption GenerateAirplayDeviceOption()
	{
		return
			new SOLBEZODiscoveredDeviceOption("airplayID0",
			"Airplay",
			string.Empty,
			0,
			SOLBEZOConnectionType.Airplay,
			SOLBEZOProductType.Airplay,
			SOLBEZOWifiBroadcastCmd.None, 
			string.Empty,
			false
			);
	}

	/// <summary>
	/// Always empty, because the Airplay option comes from mirroring, not from discovery.
	/// </summary>
	protected override List<SOLBEZODiscoveredDeviceOption> GetAvailableDeviceOptions()
	{
		List<SOLBEZODiscoveredDeviceOption> ret = new List<SOLBEZODiscoveredDeviceOption>();
		
		return ret;
	}

	protected override void UpdateMatchmakingInternal(float deltaTime)
	{
		
	}

	protected override bool ConnectionTypeTriesToAutoReconnect()
	{
		return false;
	}
}
