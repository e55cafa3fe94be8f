/*
 * A button that, when clicked at runtime, pushes the Bluetooth help popup onto the primary
 * display's screen flow.
 */
using UnityEngine;

public class BluetoothConnectionHelpButton : GeneralButton
{
	public void HandleButtonPressed()
    {
        ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(new ScreenFlowStateBluetoothHelpInfoPopup());
    }

    protected override void Awake()
    {
        base.Awake();

        // The listener is only added while playing, so edit-mode Awake adds none.
        if (Application.isPlaying)
        {
            onClick.AddListener(HandleButtonPressed);
        }
    }

    protected override void OnDestroy()
    {
        onClick.RemoveListener(HandleButtonPressed);

        base.OnDestroy();
    }
}
