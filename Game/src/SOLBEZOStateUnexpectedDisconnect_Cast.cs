/*
 * Cast unexpected-disconnect state that adds nothing beyond a public constructor.
 */
using UnityEngine;


public class SOLBEZOStateUnexpectedDisconnect_Cast : SOLBEZOStateUnexpectedDisconnect
{
	public SOLBEZOStateUnexpectedDisconnect_Cast() : base()
	{
	}
}
