/*
 * Cast inactive state that adds nothing beyond a public constructor.
 */
using UnityEngine;


public class SOLBEZOStateInactive_Cast : SOLBEZOStateInactive
{
	public SOLBEZOStateInactive_Cast() : base()
	{
	}
}
