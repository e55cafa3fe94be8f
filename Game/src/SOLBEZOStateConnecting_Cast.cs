/*
 * Connects to the selected Cast device. Connect subscribes to the remote display manager's error
 * and session-start events, then selects the device by its id. Session start routes the remote
 * camera and audio into a secondary display and reports success. An error is mapped to a network
 * error and reported as a failure. Both handlers unsubscribe first. ConnectionFailed also
 * unsubscribes and stops the remote display session, so listeners from one attempt don't carry
 * into the next.
 */
using UnityEngine;
using System.Collections.Generic;
using Google.Cast.RemoteDisplay;


public class SOLBEZOStateConnecting_Cast : SOLBEZOStateConnecting
{
	public SOLBEZOStateConnecting_Cast() : base()
	{
	}
	
	protected override void CacheTimeoutLengthFromConfigFile()
	{
		_timeoutLength = SOLBEZOConfig.Singleton().connectionTimeoutCast;
	}

	protected override void Connect(bool beServer)
	{
		base.Connect(beServer);

		// Dual-screen frame rate is set as soon as connecting starts; SOLBEZOStateDeactivating_Cast
		// restores the normal rate.
		Application.targetFrameRate = MainController.Singleton().deviceModelQualityConfig.GetDualScreenFramerateForMyDevice();

		// Listeners are attached before SelectCastDevice, so any event the selection raises has a
		// handler.
		CastRemoteDisplayManager.GetInstance().RemoteDisplayErrorEvent.AddListener(HandleRemoteDisplayErrorEvent);
		CastRemoteDisplayManager.GetInstance().RemoteDisplaySessionStartEvent.AddListener(HandleRemoteDisplaySessionStartEvent);
		
		// A device option must already be selected, because its deviceID is read here.
		CastRemoteDisplayManager.GetInstance().SelectCastDevice(_manager.selectedDeviceOption.deviceID);
	}

	protected void HandleRemoteDisplaySessionStartEvent(CastRemoteDisplayManager manager)
	{
		// Camera.main must exist and carry an AudioListener at session start.
		CastRemoteDisplayManager.GetInstance().RemoteAudioListener = Camera.main.GetComponent<AudioListener>();
		CastRemoteDisplayManager.GetInstance().RemoteDisplayCamera.enabled = true;
		MainController.Singleton().CreateSecondaryDisplay(CastRemoteDisplayManager.GetInstance().RemoteDisplayCamera, SOLBEZOProductCategory.VideoStreamReceiver);

		// Unsubscribing before success means a later error event cannot turn a connected session
		// into a failure.
		UnsubscribeFromCastEvents();
		ConnectionSucceeded();
	}
	
	protected void HandleRemoteDisplayErrorEvent(CastRemoteDisplayManager manager)
	{
		CastError castError = manager.GetLastError();
		Debug.Log("Could Not Connect to Cast Remote Display Because: " + castError.Message);

		UnsubscribeFromCastEvents();

		// Four known codes map to their own errors. Every other code becomes
		// CastConnectionFailed_NoError.
		if(castError.ErrorCode == CastErrorCode.MalformedDeviceData)
		{
			ConnectionFailed(SOLBEZONetworkError.CastConnectionFailed_ErrorCodeMalformed);
		}
		else if(castError.ErrorCode == CastErrorCode.GooglePlayServicesUpdateRequired)
		{
			ConnectionFailed(SOLBEZONetworkError.CastConnectionFailed_GooglePlayServicesUpdateRequired);
		}
		else if(castError.ErrorCode == CastErrorCode.RemoteDiplaySessionConfigurationRejected)
		{
			ConnectionFailed(SOLBEZONetworkError.CastConnectionFailed_RemoteDisplayConfigurationRejected);
		}
		else if(castError.ErrorCode == CastErrorCode.RemoteDisplayUnsupported)
		{
			ConnectionFailed(SOLBEZONetworkError.CastConnectionFailed_RemoteDisplayUnsupported);
		}
		else
		{
			ConnectionFailed(SOLBEZONetworkError.CastConnectionFailed_NoError);
		}
	}
	
	protected override void ConnectionFailed(SOLBEZONetworkError failureType)
	{
		// Every failure (Cast error, lost wifi, time-out) ends this attempt, so its listeners are
		// removed here and cannot stack on the next Connect.
		UnsubscribeFromCastEvents();

		// Runs for every failure path, including errors raised before any session started.
		CastRemoteDisplayManager.GetInstance().StopRemoteDisplaySession();
		
		base.ConnectionFailed(failureType);
	}

	protected void UnsubscribeFromCastEvents()
	{
		CastRemoteDisplayManager.GetInstance().RemoteDisplayErrorEvent.RemoveListener(HandleRemoteDisplayErrorEvent);
		CastRemoteDisplayManager.GetInstance().RemoteDisplaySessionStartEvent.RemoveListener(HandleRemoteDisplaySessionStartEvent);
	}
	
	protected override List<SOLBEZONetworkLayer> SpawnNetworkLayers()
	{
		List<SOLBEZONetworkLayer> ret = new List<SOLBEZONetworkLayer>();
		ret.Add(GameObject.Instantiate<SOLBEZONetworkLayerDualDisplay>(SOLBEZOConfig.Singleton().dualDisplayNetworkLayerPrimaryPrefab));
		ret.Add(GameObject.Instantiate<SOLBEZONetworkLayerDualDisplay>(SOLBEZOConfig.Singleton().dualDisplayNetworkLayerSecondaryPrefab));
		
		return ret;
	}
	
	/// <summary>
	/// Only losing wifi matters. It goes through ConnectionFailed, so it gets the same teardown as
	/// a Cast error.
	/// </summary>
	public override void WifiAvailabilityChanged(bool available)
	{
		if(!available)
		{
			ConnectionFailed(SOLBEZONetworkError.LostWifiConnection);
		}
	}
}
