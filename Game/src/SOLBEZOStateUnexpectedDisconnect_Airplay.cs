/*
 * Airplay unexpected-disconnect state that adds nothing beyond a public constructor.
 */
using UnityEngine;


public class SOLBEZOStateUnexpectedDisconnect_Airplay : SOLBEZOStateUnexpectedDisconnect
{
	public SOLBEZOStateUnexpectedDisconnect_Airplay() : base()
	{
	}
}
