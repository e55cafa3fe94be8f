/*
 * Restores the device's normal frame rate on entering the Cast deactivating state, before the
 * shared deactivation runs.
 */
using UnityEngine;


public class SOLBEZOStateDeactivating_Cast : SOLBEZOStateDeactivating
{
	public SOLBEZOStateDeactivating_Cast() : base()
	{
	}
	
	public override void Enter()
	{
		Application.targetFrameRate = MainController.Singleton().deviceModelQualityConfig.GetNormalFramerateForMyDevice();
		
		base.Enter();
	}
}
