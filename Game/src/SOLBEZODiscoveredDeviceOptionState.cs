/*
 * Base for device-option states; it holds the owning option and serves it as this class's state
 * machine.
 */
using UnityEngine;

public abstract class SOLBEZODiscoveredDeviceOptionState : State
{
    public SOLBEZODiscoveredDeviceOption discoveredDeviceOption;

    protected SOLBEZODiscoveredDeviceOptionState()
    {
    }

    private new StateMachine stateMachine
    {
        get
        {
            return discoveredDeviceOption;
        }
    }
}
