/*
 * Fails out of the Airplay reconstructing state when wifi is lost. Regaining wifi does nothing.
 */
using UnityEngine;


public class SOLBEZOStateReconstructing_Airplay : SOLBEZOStateReconstructing
{
	public SOLBEZOStateReconstructing_Airplay() : base()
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
