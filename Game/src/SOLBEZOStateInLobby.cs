/*
 * Lobby phase that exists only for PUN: InstantiateState returns a PUN subclass bound to the
 * manager and null for every other type. Failure clears the device role and moves to deactivating.
 */
using System;

public class SOLBEZOStateInLobby : SOLBEZOState
{
	public Action<SOLBEZODiscoveredDeviceOption, string, SOLBEZOConnectionType> OnEnoughPlayersInLobby = delegate { };
	
	public SOLBEZOStateInLobby()
	{}
	
	
	public static SOLBEZOStateInLobby InstantiateState(SOLBEZOManager manager)
    {
    	switch (manager.connectionType)
    	{
    		case SOLBEZOConnectionType.PUN:
    			return new SOLBEZOStateInLobby_PUN { _manager = manager };
    	}
    	
		return null;
	}
	
	
    protected override void FailOut()
    {
    	OnSetDeviceRole.Invoke(null);
    	
    	OnChangeState.Invoke(_manager.deactivatingState);
    }
    
    
    public override bool ManualDisconnect(bool requestedFromOtherDevice)
    {
    	DoManualDisconnectInternal();
    	return true;
    }
}
