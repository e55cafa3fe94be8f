/*
 * A scaling popup that asks whether the camera may be used. Yes requests Android's runtime camera
 * permission. Both answers then write the choice and a checked flag to GeneralConfig's native
 * device prefs and to PlayerDataManager, and pop this state on the popup's display. ExitScreen
 * clears all listeners on both buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UICameraPermissionPopup : UIScalingPopup
{
    [Header("References (UICameraPermissionPopup)")]
    [SerializeField] protected Button _yesCameraButton = null;
    [SerializeField] protected Button _noCameraButton = null;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        
        _yesCameraButton.onClick.AddListener(HandleYesCameraButtonPressed);
        _noCameraButton.onClick.AddListener(HandleNoCameraButtonPressed);
    }

    public override void ExitScreen()
    {   
        _yesCameraButton.onClick.RemoveAllListeners();
        _noCameraButton.onClick.RemoveAllListeners();
        
        base.ExitScreen();
    }

    protected void HandleYesCameraButtonPressed()
    {
        // RequestUserPermission returns without waiting for the user's answer. The values written
        // below record the answer given in this popup, not whether the OS granted access.
        Permission.RequestUserPermission(Permission.Camera);

        GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.CanUseCamera).SetValue(true);
        GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.HasCheckedCameraPermission).SetValue(true);

        PlayerDataManager.Singleton().SetCanNowUseCamera(true);
        PlayerDataManager.Singleton().SetHasCheckedCameraPermissions(true);

        ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }

    protected void HandleNoCameraButtonPressed()
    {
        GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.CanUseCamera).SetValue(false);
        // Declining also marks the permission as checked, so both answers set
        // HasCheckedCameraPermission to true.
        GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.HasCheckedCameraPermission).SetValue(true);

        PlayerDataManager.Singleton().SetCanNowUseCamera(false);
        PlayerDataManager.Singleton().SetHasCheckedCameraPermissions(true);

        // Both handlers end by popping this display's state, so the popup closes after either
        // answer.
        ScreenFlowStateMachine.Doubleton(_displayType).PopState();
    }
}
