/*
 * Wavering option state that adds up frame time. Once the total reaches the configured wavering
 * time, it raises the option's matchmaking timeout and exits its states.
 */
using UnityEngine;

public class SOLBEZODiscoveredDeviceOptionStateWavering : SOLBEZODiscoveredDeviceOptionState
{
    private float _waverTime;

    public SOLBEZODiscoveredDeviceOptionStateWavering()
    {
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        _waverTime += deltaTime;
        if (_waverTime >= SOLBEZOConfig.Singleton().deviceWaveringTime)
        {
            discoveredDeviceOption.OnMatchmakingTimeout(discoveredDeviceOption);
            discoveredDeviceOption.ExitStates();
        }
    }
}
