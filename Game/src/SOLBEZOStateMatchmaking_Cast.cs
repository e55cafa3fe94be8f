/*
 * Offers the Cast devices known to CastRemoteDisplayManager as device options and refreshes them
 * whenever its device list updates. Enter subscribes before refreshing and calling base.Enter, and
 * Exit unsubscribes. Both skip the manager when GetInstance returns null. Losing wifi fails out.
 */
using UnityEngine;
using Google.Cast.RemoteDisplay;
using System.Collections.Generic;


public class SOLBEZOStateMatchmaking_Cast : SOLBEZOStateMatchmaking
{
	public SOLBEZOStateMatchmaking_Cast() : base()
	{
	}
	
	public override void Enter()
	{
		if(CastRemoteDisplayManager.GetInstance() != null)
		{
			CastRemoteDisplayManager.GetInstance().CastDevicesUpdatedEvent.AddListener(HandleCastDevicesUpdated);
		}
		else
		{
			Debug.LogError("CastRemoteDisplayManager.GetInstance returned null!!");
		}
		
		HandleDeviceOptionsChanged();
		
		base.Enter();
	}
	
	public override void Exit()
	{
		if(CastRemoteDisplayManager.GetInstance() != null)
		{
			CastRemoteDisplayManager.GetInstance().CastDevicesUpdatedEvent.RemoveListener(HandleCastDevicesUpdated);
		}
		
		base.Exit();
	}

	protected override List<SOLBEZODiscoveredDeviceOption> GetAvailableDeviceOptions()
	{
		List<SOLBEZODiscoveredDeviceOption> ret = new List<SOLBEZODiscoveredDeviceOption>();
		
		// Without a manager instance, the list is empty.
		if(CastRemoteDisplayManager.GetInstance() != null)
		{
			IList<CastDevice> castDevices = CastRemoteDisplayManager.GetInstance().GetCastDevices();
			
			for(int i=0; i<castDevices.Count; i++)
			{
				// Each Cast device keeps its id and name; all other option fields are fixed.
				ret.Add(new SOLBEZODiscoveredDeviceOption(castDevices[i].DeviceId,
												      castDevices[i].DeviceName,
													  string.Empty,
													  0,
													  SOLBEZOConnectionType.Cast,
													  SOLBEZOProductType.Cast,
													  SOLBEZOWifiBroadcastCmd.None, 
													  string.Empty,
													  false
													  ));
			}
		}
		
		return ret;
	}

	public void HandleCastDevicesUpdated(CastRemoteDisplayManager manager)
	{
		HandleDeviceOptionsChanged();
	}
	
	protected override void UpdateMatchmakingInternal(float deltaTime)
	{
		
	}

	/// <summary>
	/// Regaining wifi is ignored.
	/// </summary>
	public override void WifiAvailabilityChanged(bool available)
	{
		if(!available)
		{
			FailOut();
		}
	}

	protected override bool ConnectionTypeTriesToAutoReconnect()
	{
		return false;
	}
}
