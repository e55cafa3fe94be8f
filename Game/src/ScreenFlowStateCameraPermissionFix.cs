using UnityEngine;

/*
    A screen that a user sees in the middle of a game if they accidentally delete
    or remove permissions to use the camera functions of Versus (for recoding and
    qr code scanning)
 */
public class ScreenFlowStateCameraPermissionFix : ScreenFlowStatePopup
{
    /// <summary>
    /// Shown mid-game when camera permission is lost; the state only spawns the popup.
    /// </summary>
    protected UICameraPermissionFixPopup _cameraPermissionFixPopup;

    public ScreenFlowStateCameraPermissionFix() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _cameraPermissionFixPopup = UIManager.Doubleton(_displayType).SpawnScreen<UICameraPermissionFixPopup>();
        base.Enter();
    }
}
