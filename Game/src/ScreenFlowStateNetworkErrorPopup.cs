/*
 * Popup state that spawns the network error popup and initializes it with the error preset given
 * at construction before base entry runs.
 */
using UnityEngine;

public class ScreenFlowStateNetworkErrorPopup : ScreenFlowStatePopup
{
    protected UINetworkErrorPopup _networkErrorPopup;
    protected NetworkErrorPreset _errorPreset;

    public ScreenFlowStateNetworkErrorPopup (NetworkErrorPreset errorPreset)
    {
        _errorPreset = errorPreset;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _networkErrorPopup = UIManager.Doubleton(_displayType).SpawnScreen<UINetworkErrorPopup>();
        _networkErrorPopup.Init(_errorPreset);

        base.Enter();
    }
}
