/*
 * Polls Application.internetReachability on each tick, which Scheduler runs one second apart, and
 * raises NetworkChanged only when the state differs from the last one seen.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class InternetAccessibilityTimer : ITimer
{
    /// <summary>
    /// Starting at carrier data means the first tick fires NetworkChanged on any device not
    /// currently reachable through carrier data.
    /// </summary>
    private NetworkReachability _prevState = NetworkReachability.ReachableViaCarrierDataNetwork;

    public event Action<NetworkReachability> NetworkChanged;

    public NetworkReachability GetLastReachabilityState()
    {
        return _prevState;
    }

    public IEnumerator Tick()
    {
        if (Application.internetReachability != _prevState)
        {
            _prevState = Application.internetReachability;
            NetworkChanged.SafeInvoke(_prevState);
        }

        yield return null;
    }

    public float delay
    {
        get { return 1; }
    }
}
