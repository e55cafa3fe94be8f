/*
 * During Cast activation, helpers spawn only while the network type that Cast relies on is
 * available.
 */
using UnityEngine;


public class SOLBEZOStateActivating_Cast : SOLBEZOStateActivating
{
	public SOLBEZOStateActivating_Cast() : base()
	{
	}

	protected override bool NeededNetworkTypeEnabled()
	{
		return SOLBEZO.IsNetworkAvailable(SOLBEZO.GetReliantNetworkingType(SOLBEZOConnectionType.Cast));
	}
}
