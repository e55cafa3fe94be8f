/*
 * Stable option state; IsDeviceWavering treats it as not wavering.
 */
using UnityEngine;

public class SOLBEZODiscoveredDeviceOptionStateStable : SOLBEZODiscoveredDeviceOptionState
{
    public SOLBEZODiscoveredDeviceOptionStateStable()
    {
    }
}
