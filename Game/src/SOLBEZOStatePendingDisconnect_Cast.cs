/*
 * Cast pending-disconnect state that adds nothing beyond a public constructor.
 */
using UnityEngine;


public class SOLBEZOStatePendingDisconnect_Cast : SOLBEZOStatePendingDisconnect
{
	public SOLBEZOStatePendingDisconnect_Cast() : base()
	{
	}
}
