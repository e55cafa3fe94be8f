/*
 * Popup state that spawns the Bluetooth help info screen on this display type, assigns it as
 * managed screen and popup, then enters.
 */
using UnityEngine;

/*
    Displays info for connecting Bluetooth
 */
public class ScreenFlowStateBluetoothHelpInfoPopup : ScreenFlowStatePopup
{
    protected UIBluetoothHelpInfoPopup _bluetoothHelpInfoPopup;

    public ScreenFlowStateBluetoothHelpInfoPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _bluetoothHelpInfoPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIBluetoothHelpInfoPopup>();
        base.Enter();
    }
}
