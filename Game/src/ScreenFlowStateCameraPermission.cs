using UnityEngine;

/*
    Displays a screen for users to give camera permissions upon invalid permissions
 */
public class ScreenFlowStateCameraPermission : ScreenFlowStatePopup
{
    /// <summary>
    /// Shown when camera permission is invalid; the state itself only spawns the popup.
    /// </summary>
    protected UICameraPermissionPopup _cameraPermissionPopup;

    public ScreenFlowStateCameraPermission() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _cameraPermissionPopup = UIManager.Doubleton(_displayType).SpawnScreen<UICameraPermissionPopup>();
        base.Enter();
    }
}
