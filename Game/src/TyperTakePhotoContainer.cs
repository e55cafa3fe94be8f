/*
 * Runs the selfie-taking screen for a new player or a retake, and streams low-resolution camera
 * previews to the guesser display while it is open. Entering first copies the stored
 * camera-permission prefs into PlayerDataManager. If permission has never been checked, a
 * permission state is pushed; otherwise CameraRequest picks camera mode or a no-camera mode that
 * offers a permissions fix and a blank photo. UpdateContainer, given a delta time, sends a preview
 * at most every _minimumUpdateTime seconds and only after ImageReceived has acknowledged the
 * previous one. It also keeps polling permission, so the screen can switch to camera mode once
 * permission is granted. TakePhoto stores either a camera frame or an emoji image as the temporary
 * player photo and raises OnSelfieTaken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class TyperTakePhotoContainer : RectTransformBehaviour
{
    #region References
    [Header("References")]
    [SerializeField]
    protected GameObject _selfieInstructionsContainer = null;
    [SerializeField]
    protected GameObject _noSelfieImage = null;
    [SerializeField]
    protected Button _takeSelfieButton = null;
    [SerializeField]
    protected Button _fixCameraPermissionsButton = null;
    [SerializeField]
    protected Button _useBlankPhotoButton = null;
    [SerializeField]
    protected Button _closeButton = null;
    [SerializeField]
    protected CameraImage _selfieTexture = null;
    #endregion // References

    #region Config
    [Header("Config")]
    [SerializeField]
    protected float _minimumUpdateTime;

    #endregion // Config

    #region Private Variables
    /// <summary>
    /// Cleared when a preview is sent and set again by ImageReceived, so at most one preview is in
    /// flight.
    /// </summary>
    protected bool _readyToSendImg = true;
    protected float _timePassed = 0f;
    #endregion // Private Variables

    #region Events
    public Action OnSelfieTaken = delegate() { };
    public Action OnCloseButtonPressed = delegate() { };
    #endregion // Events


    public void EnterNewPlayerTakePhoto()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("coolGradient");

        CheckCameraState();
        SetUpCameraState();
    }
    public void ExitNewPlayerTakePhoto()
    {
        Exit();
    }
    public void EnterRetakePhoto()
    {
        CheckCameraState();
        SetUpCameraState();
    }
    public void ExitRetakePhoto()
    {
        Exit();
    }
    protected void CheckCameraState()
    {
        // Reread on every entry, so PlayerDataManager reflects the stored prefs at that moment.
        PlayerDataManager.Singleton().SetHasCheckedCameraPermissions(GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.HasCheckedCameraPermission).LoadValue());
        PlayerDataManager.Singleton().SetCanNowUseCamera(GeneralConfig.Singleton().GetNativeDeviceBoolInfo(GeneralConfig.NativeDevicePermissionPref.CanUseCamera).LoadValue());
    }
    protected void SetUpCameraState()
    {
        // If permissions have never been checked, a ScreenFlowStateCameraPermission state is
        // pushed and the camera is not started.
        if (PlayerDataManager.Singleton().hasCheckedCameraPermission == false)
        {
            ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateCameraPermission());

            return;
        }

        CameraRequest();
    }
    protected void Enter()
    {
        PlayerDataManager.Singleton().SetCanUseCamera(true);

        gameObject.SetActive(true);
        _selfieTexture.gameObject.SetActive(true);

        if (PermissionsHelper.HasPermission(DevicePermission.Camera) == false)
        {
            _selfieTexture.gameObject.SetActive(false);
            gameObject.SetActive(false);

            EnterNoCameraMode();
        }

        _noSelfieImage.SetActive(false);
        _fixCameraPermissionsButton.gameObject.SetActive(false);
        _useBlankPhotoButton.gameObject.SetActive(false);

        _selfieInstructionsContainer.SetActive(true);
        _takeSelfieButton.gameObject.SetActive(true);

        // Exit removes these listeners; repeated Enter calls without an Exit stack them.
        _takeSelfieButton.onClick.AddListener(HandleTakeSelfieButtonPressed);
        _closeButton.onClick.AddListener(HandleCloseButtonPressed);

        // A fresh temporary player is created only when adding a player who has not yet retaken a
        // photo, so existing temp data survives a retake.
        if (PlayerDataManager.Singleton().addingNewPlayer == true && PlayerDataManager.Singleton().currentPlayerPhotoRetaken == false)
        {
            PlayerDataManager.Singleton().CreateTempPlayerData(ModeManager.Singleton().currentMode, null, -1);
        }
    }
    protected void EnterNoCameraMode()
    {
        PlayerDataManager.Singleton().SetCanUseCamera(true);

        gameObject.SetActive(true);
        _selfieTexture.gameObject.SetActive(false);

        _selfieInstructionsContainer.SetActive(false);
        _noSelfieImage.SetActive(true);

        _fixCameraPermissionsButton.gameObject.SetActive(true);
        _useBlankPhotoButton.gameObject.SetActive(true);

        _fixCameraPermissionsButton.onClick.AddListener(HandleFixCameraPermissionsButtonPressed);
        _useBlankPhotoButton.onClick.AddListener(HandleNoSelfieButtonPressed);
        _closeButton.onClick.AddListener(HandleCloseButtonPressed);

        if (PlayerDataManager.Singleton().addingNewPlayer == true && PlayerDataManager.Singleton().currentPlayerPhotoRetaken == false)
        {
            PlayerDataManager.Singleton().CreateTempPlayerData(ModeManager.Singleton().currentMode, null, -1);
        }
    }
    protected void Exit()
    {
        // Stops any chunk upload still in progress before the screen closes.
        StopAllCoroutines();

        // RemoveListener does nothing for a listener that was not added, so all four are removed
        // whichever mode was entered.
        _takeSelfieButton.onClick.RemoveListener(HandleTakeSelfieButtonPressed);

        _closeButton.onClick.RemoveListener(HandleCloseButtonPressed);

        _fixCameraPermissionsButton.onClick.RemoveListener(HandleFixCameraPermissionsButtonPressed);

        _useBlankPhotoButton.onClick.RemoveListener(HandleNoSelfieButtonPressed);

        gameObject.SetActive(false);
    }
    public void UpdateContainer(float deltaTime)
    {
        _timePassed += deltaTime;

        // _timePassed keeps growing while a receipt is awaited, so a preview goes out on the first
        // update after the receipt. Example: with _minimumUpdateTime 0.2 and a receipt at 0.5
        // seconds, the next frame is captured at the first update after 0.5.
        if (_timePassed >= _minimumUpdateTime && _readyToSendImg == true)
        {
            _readyToSendImg = false;
            Texture2D playerPhoto = _selfieTexture.GenerateTextureFromCamera();            

            // With a local secondary display the texture is passed straight to the guesser
            // container; otherwise it is resized to bytes, split into chunks and sent over the
            // network.
            if (SOLBEZO.HasLocalSecondaryDisplay() == true)
            {
                UIGuesserPlayerSelectScreen.Singleton().takePhotoContainer.GetSmallImageTexture(playerPhoto);
            }
            else
            {
                LargeFileChunker theLargeFileChunker = ImageCompressionHelper.Singleton().MakeLargeFileChunker();

                var smolImage = ImageCompressionHelper.Singleton().GetImageAsResizedByteArray(playerPhoto, true);

                LargeFileChunker.DataChunk[] playerImageInChunks = theLargeFileChunker.ConvertFileToDataChunkArray(smolImage);

                // The prepare call, with the small image size as both dimensions, goes out before
                // any chunk.
                SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).
                    SOLBEZOCallPrepareForNewChunkedImage(ImageCompressionHelper.Singleton().GetSmallImageSize(), ImageCompressionHelper.Singleton().GetSmallImageSize());

                StartCoroutine(SendPhotoCoroutine(playerImageInChunks));

                // The texture can be destroyed here because its bytes were already extracted into
                // the chunks.
                DestroyImmediate(playerPhoto, true);
            }

            _timePassed = 0;
        }

        // Permission is rechecked on every update: CameraRequest reenters a mode, while
        // UpdateCameraRequest acts only in no-camera mode.
        if (PlayerDataManager.Singleton().canEnterCamera == false)
        {
            CameraRequest();
        }
        else
        {
            UpdateCameraRequest();
        }
    }

    protected IEnumerator SendPhotoCoroutine(LargeFileChunker.DataChunk[] playerImageInChunks)
    {
        // One chunk is sent per frame, each with its positionInArray and totalChunksInArray.
        for (int i = 0; i < playerImageInChunks.Length; i++)
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendSmallImageChunk(
                playerImageInChunks[i].positionInArray, playerImageInChunks[i].totalChunksInArray, playerImageInChunks[i].myArray);

            yield return null;
        }
    }

    protected void HandleCloseButtonPressed()
    {
        // While adding a player the temporary data is dropped; during a retake with no new photo
        // yet the retake is cancelled; after a retake photo is taken the state is left as it is.
        if (PlayerDataManager.Singleton().addingNewPlayer == true && PlayerDataManager.Singleton().retakingPlayerPhoto == false)
        {
            PlayerDataManager.Singleton().ClearTempPlayerData();
        }
        else if (PlayerDataManager.Singleton().retakingPlayerPhoto == true && PlayerDataManager.Singleton().currentPlayerPhotoRetaken == false)
        {
            PlayerDataManager.Singleton().SetRetakingPlayerPhoto(false);
        }

        OnCloseButtonPressed();
    }

    protected void HandleTakeSelfieButtonPressed()
    {
        TakePhoto(true);
    }
    protected void HandleNoSelfieButtonPressed()
    {
        TakePhoto(false);
    }

    protected void TakePhoto(bool cameraHasAccess)
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);

        // During a retake this flag is what lets HandleNextButtonPressed in
        // TyperConfirmPhotoContainer save the retaken photo.
        if (PlayerDataManager.Singleton().retakingPlayerPhoto == true)
        {
            PlayerDataManager.Singleton().SetCurrentPlayerPhotoRetaken(true);
        }

        if (cameraHasAccess == true)
        {
            PlayerDataManager.Singleton().SetTempPlayerPhoto(_selfieTexture.GenerateTextureFromCamera());
        }
        else
        {
            Sprite playerPhoto = GeneralConfig.Singleton().GetEmojiImageSelection();

            // The sprite may occupy only part of its texture, so the pixels inside its rect are
            // copied into a texture of the rect's size. Example: a 64 by 64 sprite at x 128 in a
            // larger texture yields a 64 by 64 image. GetPixels needs the source texture to be
            // readable.
            Texture2D theimage = new Texture2D((int)(playerPhoto.rect.width), (int)(playerPhoto.rect.height));

            Color[] pixels = playerPhoto.texture.GetPixels((int)playerPhoto.rect.x,
                                                          (int)playerPhoto.rect.y,
                                                          (int)playerPhoto.rect.width,
                                                          (int)playerPhoto.rect.height);
            theimage.SetPixels(pixels);

            // Apply uploads the copied pixels so the new texture can be displayed.
            theimage.Apply();

            PlayerDataManager.Singleton().SetTempPlayerPhoto(theimage);
        }

        OnSelfieTaken();
    }
    protected void HandleFixCameraPermissionsButtonPressed()
    {
        ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateCameraPermissionFix());
    }
    
    public void ImageReceived()
    {
        // Called when the previous preview is acknowledged; the next UpdateContainer may then send
        // another.
        _readyToSendImg = true;
    }

    protected void CameraRequest()
    {
        if (PermissionsHelper.HasPermission(DevicePermission.Camera))
        {
            Enter();
        }
        else
        {
            EnterNoCameraMode();
        }
    }

    protected void UpdateCameraRequest()
    {
        // Permission is polled only in no-camera mode, recognised by the no-selfie image being
        // shown; once permission is granted, camera mode is entered.
        if (_noSelfieImage.activeSelf == true)
        {
            if (PermissionsHelper.HasPermission(DevicePermission.Camera))
            {
                Enter();
            }

            return;
        }
    }
}
