/*
 * Screen state whose Enter spawns the typer gameplay screen on its display and makes it the
 * managed screen.
 */
using UnityEngine;

public class ScreenFlowStateNewDeviceDiscovery : ScreenFlowState
{
    protected UITyperGameplayScreen _typerGameplayScreen;

    
    public ScreenFlowStateNewDeviceDiscovery()
    {

    }

    public override void Enter()
    {
        _managedScreen = _typerGameplayScreen = UIManager.Doubleton(_displayType)
            .SpawnScreen<UITyperGameplayScreen>();
        
        base.Enter();
    }
}
