/*
 * Tracks airplay and mirroring state and turns changes in it into static connect and disconnect
 * events. Awake creates a detector, copies its current state without raising events, and
 * subscribes to it. Messages passed to ReceiveAirplayConnectedMessage go through the detector,
 * which calls back into HandleAirplayConnectedChanged. Resuming from pause re-reads the detector
 * and runs the same change check. The most recently awakened instance is published as the
 * singleton until it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SOLBEZOAirplayHelper : MonoBehaviour, IGCNHelperMonoBehaviour
{
	protected SOLBEZOHelperRelianceManager _relianceManager;

	/// <summary>
	/// Static, so handlers stay attached across helper instances until they are removed.
	/// </summary>
	public static System.Action OnAirplayConnected = delegate () { };
	public static System.Action OnSecondScreenConnected = delegate () { };

	public static System.Action OnAirplayDisconnected = delegate () { };
	public static System.Action OnSecondScreenDisconnected = delegate () { };

	public Camera airplayCamera;

	protected SOLBEZOAirplayDetector _airplayDetector;

	protected bool _mirroringConnected = false;
	public bool mirroringConnected
	{
		get
		{
			return _mirroringConnected;
		}
	}

	protected bool _airplayConnected = false;
	public bool airplayConnected
	{
		get
		{
			return _airplayConnected;
		}
	}

	private static SOLBEZOAirplayHelper _singleton = null;

	public void ReceiveAirplayConnectedMessage(string message)
	{
		_airplayDetector.AirplayConnectedMessageReceiver(message);
	}

	protected void HandleAirplayConnectedChanged(bool isAirplayConnected, bool isMirroringEnabled)
	{
		// Events fire only on transitions, and airplay and mirroring are checked separately. From
		// (false, false), input (true, true) raises OnAirplayConnected and then
		// OnSecondScreenConnected, and repeating that input raises nothing.
		if (_airplayConnected && !isAirplayConnected)
		{
			_airplayConnected = isAirplayConnected;
			OnAirplayDisconnected();
		}
		else if (!_airplayConnected && isAirplayConnected)
		{
			_airplayConnected = isAirplayConnected;
			OnAirplayConnected();
		}

		if (_mirroringConnected && !isMirroringEnabled)
		{
			_mirroringConnected = isMirroringEnabled;
			OnSecondScreenDisconnected();
		}
		else if (!_mirroringConnected && isMirroringEnabled)
		{
			_mirroringConnected = isMirroringEnabled;
			OnSecondScreenConnected();
		}
	}

	private void Awake()
	{
		_singleton = this;
		_relianceManager = new SOLBEZOHelperRelianceManager();

		// Renames the GameObject to the class name.
		name = this.GetType().ToString();

		_airplayDetector = new SOLBEZOAirplayDetector();
		// Seeds the state directly, so a connection already present at startup raises no connected
		// event.
		_airplayConnected = _airplayDetector.GetAirplayConnected(out _mirroringConnected);
		_airplayDetector.OnAirplayConnectedChanged += HandleAirplayConnectedChanged;
	}

	private void OnDestroy()
	{
		_singleton = null;
		_airplayDetector.OnAirplayConnectedChanged -= HandleAirplayConnectedChanged;
		_airplayDetector.StopAirplayDetection();
		_airplayDetector = null;
	}

	protected void OnApplicationPause(bool paused)
	{
		if (paused)
		{

		}
		else
		{
			GameIDManager.Singleton().ClearGameIDIfExpired();

			bool mirroring;
			// Runs the transition check against the detector's stored state, and no event fires
			// when that state already matches.
			bool airplay =_airplayDetector.GetAirplayConnected(out mirroring);
			HandleAirplayConnectedChanged(airplay, mirroring);
		}
	}

	public MonoBehaviour GetMonoBehaviour()
	{
		return this;
	}

	public List<SOLBEZOConnectionType> GetReliantConnectionTypes()
	{
		List<SOLBEZOConnectionType> types = new List<SOLBEZOConnectionType>();
		types.Add(SOLBEZOConnectionType.Airplay);
		return types;
	}

	public bool AlreadySpawned()
	{
		// True whenever some instance has awakened and not been destroyed, this one included.
		return _singleton != null;
	}

	public SOLBEZOHelperRelianceManager GetRelianceManager()
	{
		return _relianceManager;
	}

	public void Shutdown()
	{

	}

	public static SOLBEZOAirplayHelper Singleton()
	{
		return _singleton;
	}

}
