/*
 * A scaling popup that offers to open the Android permission settings for the camera. The settings
 * button opens them, records the camera as usable in GeneralConfig and PlayerDataManager, and pops
 * this state. Cancel only pops the state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UICameraPermissionFixPopup : UIScalingPopup
{
    [Header("References (UICameraPermissionPopup)")]
    [SerializeField] protected Button _settingsCameraButton = null;
    [SerializeField] protected Button _cancelCameraButton = null;
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        
        _settingsCameraButton.onClick.AddListener(HandleSettingsCameraButtonPressed);
        _cancelCameraButton.onClick.AddListener(HandleCancelCameraButtonPressed);
    }

    public override void ExitScreen()
    {   
        // RemoveAllListeners drops every listener on these buttons, not just the two that
        // EnterScreen added.
        _settingsCameraButton.onClick.RemoveAllListeners();
        _cancelCameraButton.onClick.RemoveAllListeners();
        
        base.ExitScreen();
    }

    protected void HandleSettingsCameraButtonPressed()
    {
    PermissionsHelper.GoToAndroidPermissions();

        GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.CanUseCamera).SetValue(true);

        PlayerDataManager.Singleton().SetCanNowUseCamera(true);
        PlayerDataManager.Singleton().SetCanUseCamera(false);

        // Pops the state machine of this popup's own display.
        ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }

    protected void HandleCancelCameraButtonPressed()
    {
        ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }
}
