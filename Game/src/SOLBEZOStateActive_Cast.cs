/*
 * Fails out of the active Cast state when wifi is lost. Wifi returning is ignored.
 */
using UnityEngine;


public class SOLBEZOStateActive_Cast : SOLBEZOStateActive
{
	public SOLBEZOStateActive_Cast() : base()
	{
	}
	
	public override void WifiAvailabilityChanged(bool available)
	{
		if(!available)
		{
			FailOut();
		}
	}
}
