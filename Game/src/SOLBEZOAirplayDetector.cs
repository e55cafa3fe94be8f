/*
 * Keeps the latest airplay and mirroring state parsed from incoming text messages and raises
 * OnAirplayConnectedChanged after each message.
 */
using UnityEngine;

public class SOLBEZOAirplayDetector
{
	/// <summary>
	/// Static, so every detector instance reads and writes the same state.
	/// </summary>
	static bool _airplayConnected = false;
	static bool _mirroring = false;

	public System.Action<bool, bool> OnAirplayConnectedChanged = delegate (bool airplaying, bool mirroring) { };

	public bool GetAirplayConnected(out bool mirroring)
	{
		// Off the iOS player the stored flags are ignored and both results are false.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			mirroring = _mirroring;
			return _airplayConnected;
		}
		mirroring = false;
		return false;
	}


	public void StopAirplayDetection()
	{

	}

	public void AirplayConnectedMessageReceiver(string message)
	{
		EvaluateAirplayMessage(message, out _airplayConnected, out _mirroring);

		OnAirplayConnectedChanged(_airplayConnected, _mirroring);
	}

	protected void EvaluateAirplayMessage(string message, out bool airplaying, out bool mirroring)
	{
		// These are plain case-sensitive substring checks: "YES mirroring" gives (true, true) and
		// "NO" gives (false, false).
		if (message.Contains("YES"))
		{
			airplaying = true;
		}
		else
		{
			airplaying = false;
		}

		if (message.Contains("mirroring"))
		{
			mirroring = true;
		}
		else
		{
			mirroring = false;
		}
	}
}
