/*
 * Lobby-creation phase that exists only for PUN: InstantiateState returns a PUN subclass bound to
 * the manager and null for every other type. Failure clears the device role and moves to
 * deactivating.
 */
using System;

public class SOLBEZOStateInitializingLobby : SOLBEZOState
{
	public Action<string, SOLBEZOConnectionType> OnLobbyCreated = delegate { };
	
	public SOLBEZOStateInitializingLobby()
	{}
	
	
	public static SOLBEZOStateInitializingLobby InstantiateState(SOLBEZOManager manager)
    {
    	switch (manager.connectionType)
    	{
    		case SOLBEZOConnectionType.PUN:
    			return new SOLBEZOStateInitializingLobby_PUN { _manager = manager };
    	}
    	
		return null;
	}
	
	
    protected override void FailOut()
    {
    	OnSetDeviceRole.Invoke(null);
    	
    	OnChangeState.Invoke(_manager.deactivatingState);
    }
    
    
    public override bool ManualDisconnect(bool requestedfromOtherDevice)
    {
    	DoManualDisconnectInternal();
    	return true;
    }
}
