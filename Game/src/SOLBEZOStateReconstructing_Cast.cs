/*
 * Fails out of the Cast reconstructing state when wifi is lost. Regaining wifi does nothing.
 */
using UnityEngine;


public class SOLBEZOStateReconstructing_Cast : SOLBEZOStateReconstructing
{
	public SOLBEZOStateReconstructing_Cast() : base()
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
