/*
 * Fails out of the connected Cast state when wifi is lost. Wifi returning is ignored.
 */
using UnityEngine;


public class SOLBEZOStateConnected_Cast : SOLBEZOStateConnected
{
	public SOLBEZOStateConnected_Cast() : base()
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
