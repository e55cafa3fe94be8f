/*
 * Shows the player's new or retaken selfie for confirmation. It turns presses on the Retake, Play
 * or Continue, and Close buttons into updates on PlayerDataManager, followed by OnPhotoRetake,
 * OnPhotoConfirmed or OnCloseButtonPressed. EnterConfirmPhoto adds the button listeners and
 * ExitConfirmPhoto removes them, so the two must be paired. The screen opens with the buttons
 * hidden and the sending feedback shown until SetButtonsActive(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class TyperConfirmPhotoContainer : RectTransformBehaviour
{
    #region Serialized
    [Header("References")]
    [SerializeField]
    protected Button _retakeButton = null;
    [SerializeField]
    protected Button _playButton = null;
    [SerializeField]
    protected Button _continueButton = null;
    [SerializeField]
    protected Button _closeButton = null;
    [SerializeField]
    protected RawImage _playerSelfie = null;

    [SerializeField]
    protected GameObject _sendingPhotoFeedback = null;
    [SerializeField]
    protected GameObject _buttonsContainer = null;
    #endregion // Serialized


    #region Events
    public Action OnPhotoConfirmed = delegate() { };
    public Action OnPhotoRetake = delegate () { };
    public Action OnCloseButtonPressed = delegate () { };
    #endregion // Events


    public void EnterConfirmPhoto()
    {
        gameObject.SetActive(true);

        // A fresh group gets the Play button, otherwise Continue; both lead to
        // HandleNextButtonPressed.
        if (PlayerDataManager.Singleton().IsFreshGroup())
        {
            _playButton.gameObject.SetActive(true);
            _continueButton.gameObject.SetActive(false);

            _playButton.onClick.AddListener(HandleNextButtonPressed);
        }
        else
        {
            _continueButton.gameObject.SetActive(true);
            _playButton.gameObject.SetActive(false);

            _continueButton.onClick.AddListener(HandleNextButtonPressed);
        }

        // A photo just taken is preferred over the one already stored for the player.
        if (PlayerDataManager.Singleton().tempPlayerData.HasTempPlayerPhoto())
        {
            _playerSelfie.texture = PlayerDataManager.Singleton().tempPlayerData.tempPlayerPhoto;
        }
        else
        {
            _playerSelfie.texture = PlayerDataManager.Singleton().tempPlayerData.playerPhoto;
        }

        _retakeButton.onClick.AddListener(HandleRetakeButtonPressed);
        _closeButton.onClick.AddListener(HandleCloseButtonPressed);

        SetButtonsActive(false);
    }
    public void ExitConfirmPhoto()
    {
        gameObject.SetActive(false);

        _retakeButton.onClick.RemoveListener(HandleRetakeButtonPressed);
		_closeButton.onClick.RemoveListener(HandleCloseButtonPressed);
        _playButton.onClick.RemoveListener(HandleNextButtonPressed);
        _continueButton.onClick.RemoveListener(HandleNextButtonPressed);
	}

	public void SetButtonsActive(bool active)
    {
        _buttonsContainer.SetActive(active);
        _sendingPhotoFeedback.SetActive(!active);
    }

	#region Handle Buttons
	protected void HandleCloseButtonPressed()
    {
        // Outside the add-player flow the temporary data is cleared; inside it, the flow is ended
        // and the displayed selfie texture is destroyed.
        if (PlayerDataManager.Singleton().addingNewPlayer == false)
        {
            PlayerDataManager.Singleton().ClearTempPlayerData();
        }
        else
        {
            PlayerDataManager.Singleton().SetAddingNewPlayer(false);
            UnloadSelfieTexture();
        }

        OnCloseButtonPressed();
    }
    protected void HandleRetakeButtonPressed()
    {
        // When retaking or adding a player, the shown texture is destroyed before the new photo is
        // taken.
        if (PlayerDataManager.Singleton().retakingPlayerPhoto == true ||
            PlayerDataManager.Singleton().addingNewPlayer == true)
        {
            UnloadSelfieTexture();
        }

        // Marks a retake in progress with no new photo yet; TakePhoto sets the retaken flag once a
        // photo is captured.
        PlayerDataManager.Singleton().SetRetakingPlayerPhoto(true);
        PlayerDataManager.Singleton().SetCurrentPlayerPhotoRetaken(false);

        OnPhotoRetake();
    }

    protected void UnloadSelfieTexture()
    {
        if (_playerSelfie.texture != null)
        {
            // DestroyImmediate with allowDestroyingAssets true frees the texture at once; clearing
            // the reference keeps the RawImage from holding a destroyed texture.
            DestroyImmediate(_playerSelfie.texture, true);
            _playerSelfie.texture = null;
        }
    }

    protected void HandleNextButtonPressed()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);

        // A new player is confirmed, a retaken photo is saved, or otherwise the stored player
        // becomes active by its ID; in every case the active player is then serialized for the
        // current mode.
        if (PlayerDataManager.Singleton().addingNewPlayer == true)
        {
            PlayerDataManager.Singleton().ConfirmNewPlayer(ModeManager.Singleton().currentMode, true);
        }
        else if (PlayerDataManager.Singleton().currentPlayerPhotoRetaken == true)
        {
            PlayerDataManager.Singleton().SaveRetakenPhoto(true);
        }
        else
        {
            PlayerDataManager.Singleton().SetActivePlayer(ModeManager.Singleton().currentMode, PlayerDataManager.Singleton().tempPlayerData.playerID);
        }

		PlayerDataManager.Singleton().SerializeActivePlayer(ModeManager.Singleton().currentMode);

		OnPhotoConfirmed();
	}
	#endregion // Handle Buttons
}
