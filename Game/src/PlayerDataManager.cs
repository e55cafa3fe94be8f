/*
 * Keeps the casual and competitive player lists, one temporary player being created or
 * re-photographed, and the syncing of both between two devices. Most operations come as a public
 * method that first sends the same call through the Primary network layer when
 * ShouldSyncOverNetwork holds, and then applies it locally through a protected _Internal method.
 * Init hooks those _Internal methods to PlayerDataNetworkRelay, so incoming calls are applied
 * without being sent again. Photos travel as chunked byte arrays, with the timestamp sent before
 * the chunks. A whole list goes over one player per SendNextPlayerData call and is buffered on the
 * receiver until HandleAllPlayerDataReceived hands it to the list wrapper.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using PlayerData_NetworkRelay;

[System.Serializable]
public class PlayerDataManager
{
	/// <summary>
	/// There is one wrapper per mode. GetPlayerDataListWrapper picks between them, and most public
	/// calls route through it.
	/// </summary>
	protected PlayerDataListWrapper _casualPlayers, _competitivePlayers;
	/// <summary>
	/// The working copy for the add-player and retake-photo flows. It is null when no flow is
	/// active and is cleared by ClearTempPlayerData_Internal.
	/// </summary>
	protected PlayerData _tempPlayerData;
	protected GameMode _tempPlayerDataGameMode;
	/// <summary>
	/// _tempPlayerIsExistingPlayer marks a copy of a stored player, and
	/// _tempPlayerDataBecameNewPlayer marks a new player already added to a list. While both are
	/// false, the temp photo belongs to no list and is unloaded, if fully loaded, when the temp
	/// data is cleared.
	/// </summary>
	protected bool _tempPlayerIsExistingPlayer, _tempPlayerDataBecameNewPlayer;

	/// <summary>
	/// Holds the chunker from the most recent SendImageInChunks call.
	/// </summary>
	protected LargeFileChunker _largeFileChunker;
	/// <summary>
	/// Flow flags that ClearTempPlayerData_Internal resets together. CreateTempPlayerData and
	/// CreateTempPlayerFromOtherDevice set _addingNewPlayer.
	/// </summary>
	protected bool _addingNewPlayer, _retakingPlayerPhoto, _currentPlayerPhotoRetaken;

	/// <summary>
	/// Receiving side of a full list transfer: the player most recently added to the buffer, which
	/// the next finished photo is attached to.
	/// </summary>
	protected PlayerData _playerWhoseDataIsBeingReceived;
	protected List<PlayerData> _receivedPlayerDataBuffer;

	protected bool _canEnterCamera;
	protected bool _hasCheckedCameraPermission;
	protected bool _nowCanUseCamera;

	// Important properties to keep track of when this device goes to sync the display with the other:
	protected bool _sendingAllPlayerData, _receivingAllPlayerData;
	/// <summary>
	/// Starts at -1 so the first increment in SendNextPlayerData yields index 0.
	/// </summary>
	protected GameMode _transferringPlayerDataGameMode;
	protected int _currPlayerIndexToSend = -1;

	/// <summary>
	/// Empty-delegate defaults let these be invoked without a null check, even when nothing is
	/// subscribed.
	/// </summary>
	public System.Action<int> OnNewHighScore = delegate { };
	public System.Action<int> OnNewHighScoreToDisplay = delegate { };

	public System.Action<int, Texture> OnPlayerPhotoUpdated = delegate { };

	public bool addingNewPlayer
	{ get { return _addingNewPlayer; } }

	public bool retakingPlayerPhoto
	{ get { return _retakingPlayerPhoto; } }

	public PlayerData tempPlayerData
	{ get { return _tempPlayerData; } }

	public bool currentPlayerPhotoRetaken
	{ get { return _currentPlayerPhotoRetaken; } }

	public bool canEnterCamera
	{ get { return _canEnterCamera; } }

	public bool hasCheckedCameraPermission
	{ get { return _hasCheckedCameraPermission; } }

	public bool nowCanUseCamera
	{ get { return _nowCanUseCamera; } }

	/// <summary>
	/// Set by Init. Singleton() returns null until then, and a later Init replaces it.
	/// </summary>
	protected static PlayerDataManager _singleton;
	/// <summary>
	/// Must run before any other call, because it creates both list wrappers and the accessors
	/// dereference them without checks.
	/// </summary>
	public void Init()
	{
		_singleton = this;

		_casualPlayers = new PlayerDataListWrapper();
		_competitivePlayers = new PlayerDataListWrapper();
		_casualPlayers.Init(GameMode.Casual);
		_competitivePlayers.Init(GameMode.Competitive);

		// Incoming relay calls go only to the _Internal versions, so a change received from the
		// other device is applied here but not sent back.
		PlayerDataNetworkRelay.SelectPlayerTemporarily += SelectPlayerTemporarily_Internal;
		PlayerDataNetworkRelay.SetAddingNewPlayer += SetAddingNewPlayer_Internal;
		PlayerDataNetworkRelay.SetRetakingPlayerPhoto += SetRetakingPlayerPhoto_Internal;
		PlayerDataNetworkRelay.SetCurrentPlayerPhotoRetaken += SetCurrentPlayerPhotoRetaken_Internal;
		PlayerDataNetworkRelay.SetActivePlayer += SetActivePlayer_Internal;
		PlayerDataNetworkRelay.ConfirmNewPlayer += ConfirmNewPlayer_Internal;
		PlayerDataNetworkRelay.SaveRetakenPhoto += SaveRetakenPhoto_Internal;
		PlayerDataNetworkRelay.SerializeActivePlayer += SerializeActivePlayer_Internal;
		PlayerDataNetworkRelay.ClearAllPlayers += ClearAllPlayers_Internal;
		PlayerDataNetworkRelay.ClearTempPlayerData += ClearTempPlayerData_Internal;

		// Any connection failure or disconnect aborts a list transfer in progress through
		// FailOutOfPlayerSendingProcess.
		SOLBEZO.OnConnectionFailed += HandleConnectionFailed;
		SOLBEZO.OnManualDisconnect += HandleManualDisconnect;
		SOLBEZO.OnUnexpectedDisconnect += HandleUnexpectedDisconnect;
	}

	/// <summary>
	/// Must undo every subscription made in Init, or the static relay and SOLBEZO events keep this
	/// instance alive and keep calling it.
	/// </summary>
	public void Deinitialize()
	{
		PlayerDataNetworkRelay.SelectPlayerTemporarily -= SelectPlayerTemporarily_Internal;
		PlayerDataNetworkRelay.SetAddingNewPlayer -= SetAddingNewPlayer_Internal;
		PlayerDataNetworkRelay.SetRetakingPlayerPhoto -= SetRetakingPlayerPhoto_Internal;
		PlayerDataNetworkRelay.SetCurrentPlayerPhotoRetaken -= SetCurrentPlayerPhotoRetaken_Internal;
		PlayerDataNetworkRelay.SetActivePlayer -= SetActivePlayer_Internal;
		PlayerDataNetworkRelay.ConfirmNewPlayer -= ConfirmNewPlayer_Internal;
		PlayerDataNetworkRelay.SaveRetakenPhoto -= SaveRetakenPhoto_Internal;
		PlayerDataNetworkRelay.SerializeActivePlayer -= SerializeActivePlayer_Internal;
		PlayerDataNetworkRelay.ClearAllPlayers -= ClearAllPlayers_Internal;
		PlayerDataNetworkRelay.ClearTempPlayerData -= ClearTempPlayerData_Internal;

		SOLBEZO.OnConnectionFailed -= HandleConnectionFailed;
		SOLBEZO.OnManualDisconnect -= HandleManualDisconnect;
		SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
	}

	/// <summary>
	/// Returns null for any mode other than Casual and Competitive. The callers here dereference
	/// the result directly, so they must pass one of those two modes.
	/// </summary>
	protected PlayerDataListWrapper GetPlayerDataListWrapper(GameMode gameMode)
	{
		if (gameMode == GameMode.Casual)
			return _casualPlayers;
		else if (gameMode == GameMode.Competitive)
			return _competitivePlayers;
		else
			return null;
	}

	/// <summary>
	/// Example: going from Casual to Competitive unloads the casual textures and loads the
	/// competitive ones. Going from None to Casual only loads. An unchanged mode does nothing, so
	/// repeating a call costs nothing.
	/// </summary>
	public void HandleChangeModeTextureLoading(GameMode oldMode, GameMode newMode)
	{
		bool modeChanged = oldMode != newMode;

		if (modeChanged && oldMode != GameMode.None)
			UnloadAllPlayerTextures(oldMode);
		if (modeChanged && newMode != GameMode.None)
			LoadAllPlayerTextures(newMode);
	}
		
	protected void LoadAllPlayerTextures(GameMode gameMode)
	{
		GetPlayerDataListWrapper(gameMode).LoadAllPlayerTextures();
	}

	protected void UnloadAllPlayerTextures(GameMode gameMode)
	{
		GetPlayerDataListWrapper(gameMode).UnloadAllPlayerTextures();
	}


	public void ClearPlayerDataWithTheseIDs(GameMode gameMode, List<int> playerIDList)
	{
		GetPlayerDataListWrapper(gameMode).ClearPlayerDataWithTheseIDs(playerIDList);
	}

	public ReadOnlyCollection<PlayerData> GetPlayerDataReadOnlyCollection(GameMode gameMode)
	{
		return GetPlayerDataListWrapper(gameMode).playerDataList;
	}

	/// <summary>
	/// In competitive mode only the current team's players are returned, looked up by ID. Casual
	/// mode returns the whole list.
	/// </summary>
	public ReadOnlyCollection<PlayerData> GetCurrentModeAndTeamPlayerDataList()
	{
		if (ModeManager.Singleton().IsCompetitiveMode())
		{
			List<int> currTeamPlayerIDs = CompetitiveModeManager.Singleton().GetCurrentTeamPlayerIDs();
			return GetPlayerDataListFromPlayerIDList(GameMode.Competitive, currTeamPlayerIDs);
		}
		else
			return _casualPlayers.playerDataList;
	}

	public ReadOnlyCollection<PlayerData> GetPlayerDataListFromPlayerIDList(GameMode gameMode, List<int> playerIDList)
	{
		return GetPlayerDataListWrapper(gameMode).GetPlayerDataListFromIDList(playerIDList);
	}
		
	public DateTime GetLastModifiedSelfiesTime(GameMode gameMode)
	{
		return GetPlayerDataListWrapper(gameMode).lastModifiedSelfiesTime;
	}

	/// <summary>
	/// Stores the time in the mode's wrapper and also pushes it to that mode's own manager, so the
	/// manager stays in step with the list.
	/// </summary>
	protected void SetLastModifiedSelfiesTime(GameMode gameMode, DateTime timeModified)
	{
		GetPlayerDataListWrapper(gameMode).SetLastModifiedSelfiesTime(timeModified);
		if (gameMode == GameMode.Casual)
			CasualModeReconstructionManager.Singleton().SetGroupDataTimeCode(timeModified);
		else if (gameMode == GameMode.Competitive)
			CompetitiveModeManager.Singleton().SetLastTimePlayersModified(timeModified);
	}
		

	public bool GetActivePlayerFirstTimeActiveInSession(GameMode gameMode)
	{
		return GetPlayerDataListWrapper(gameMode).activePlayerFirstTimeActiveInSession;
	}

	public int GetLastGeneratedPlayerID(GameMode gameMode)
	{
		return GetPlayerDataListWrapper(gameMode).lastGeneratedID;
	}

    public void SelectPlayerTemporarily(GameMode gameMode, int playerID)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSelectPlayerTemporarily(gameMode, playerID);
        SelectPlayerTemporarily_Internal(gameMode, playerID);
    }

    /// <summary>
    /// Builds a new PlayerData from the stored player's fields instead of holding the stored
    /// object. Changes reach the stored player only through SaveRetakenPhoto_Internal. The lookup
    /// result is dereferenced, so playerID must exist in that mode's list.
    /// </summary>
    protected void SelectPlayerTemporarily_Internal(GameMode gameMode, int playerID)
	{		
		PlayerData activePlayerDataToCopy = GetPlayerDataFromID(gameMode, playerID);

		_tempPlayerDataGameMode = gameMode;
		_tempPlayerIsExistingPlayer = true;
		_tempPlayerDataBecameNewPlayer = false;
		_tempPlayerData = new PlayerData(activePlayerDataToCopy.playerPhoto, activePlayerDataToCopy.totalScore, activePlayerDataToCopy.playerID, activePlayerDataToCopy.lastModified, activePlayerDataToCopy.rewardTierIndex);
	}

    public void CreateTempPlayerData(GameMode gameMode, Texture2D playerPhoto, int playerID)
    {
		// A negative ID asks for a fresh one: with lastGeneratedID 7, the new player gets 8. The
		// ID is resolved before the network call, so both devices use the same number.
		if (playerID < 0)
			playerID = GetPlayerDataListWrapper(gameMode).lastGeneratedID + 1;
        
		if (ShouldSyncOverNetwork())
			SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallCreateTempPlayer(gameMode, playerID);

        _tempPlayerDataGameMode = gameMode;
        // Score 0, a default DateTime and reward tier -1 mark a player with no history yet. The
        // timestamp is set when a photo arrives.
        _tempPlayerData = new PlayerData(playerPhoto, 0, playerID, new DateTime(), -1);
        _tempPlayerIsExistingPlayer = false;
        _tempPlayerDataBecameNewPlayer = false;
        _addingNewPlayer = true;
    }

    public void SetTempPlayerPhoto(Texture2D playerPhoto)
    {
        // A single timestamp is taken so that the copy sent to the other device and the local
        // lastModified match exactly.
        DateTime tempTime = DateTime.UtcNow;
        if(_tempPlayerData != null)
        {
            if (ShouldSyncOverNetwork())
                SendImageInChunks(playerPhoto, tempTime);
			_tempPlayerData.SetLastModified(tempTime);
            _tempPlayerData.SetTempPlayerPhoto(playerPhoto);
        } else
            Debug.LogError("Attempted to set temp player photo even though the temp player data is null.");
    }

	/// <summary>
	/// Sets up the same state as CreateTempPlayerData but with no photo, no ID generation and no
	/// network call. The photo arrives later through ReceiveImageTimeTaken and ReceiveImageChunk.
	/// </summary>
	public void CreateTempPlayerFromOtherDevice(GameMode gameMode, int playerID)
	{
		_tempPlayerDataGameMode = gameMode;
		_tempPlayerData = new PlayerData((Texture2D)null, 0, playerID, new DateTime(), -1);
		_tempPlayerIsExistingPlayer = false;
		_tempPlayerDataBecameNewPlayer = false;
		_addingNewPlayer = true;
	}
		
    /// <summary>
    /// The receiver is first told the image size (the large size, for both dimensions), then the
    /// time taken, and then every chunk with its position and the chunk total.
    /// </summary>
    private void SendImageInChunks(Texture2D playerPhoto, DateTime timeTaken)
    {
        _largeFileChunker = ImageCompressionHelper.Singleton().MakeLargeFileChunker();
		SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallPrepareForNewChunkedImage(ImageCompressionHelper.Singleton().GetLargeImageSize(), ImageCompressionHelper.Singleton().GetLargeImageSize());
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendImageTimeTaken(timeTaken.ToBinary());
        LargeFileChunker.DataChunk[] imageAsDataChunks = _largeFileChunker.ConvertFileToDataChunkArray(ImageCompressionHelper.Singleton().GetImageAsResizedByteArray(playerPhoto, false));

        for (int i = 0; i < imageAsDataChunks.Length; i++)
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendImageChunk(imageAsDataChunks[i].positionInArray, imageAsDataChunks[i].totalChunksInArray, imageAsDataChunks[i].myArray);
    }

    /// <summary>
    /// Expects a temp player to exist. The sender sends this before the chunks, so lastModified is
    /// already set by the time the image completes.
    /// </summary>
    public void ReceiveImageTimeTaken(long timeTakenBinary)
    {
        _tempPlayerData.SetLastModified(DateTime.FromBinary(timeTakenBinary));
    }

    public void ReceiveImageChunk(int position, int length, byte[] array)
    {
        // A non-null result is treated as the finished image; a null result changes nothing.
        Texture2D newImage = ImageCompressionHelper.Singleton().GetImageChunk(position, length, array);

        if(newImage != null)
        {
            // Uses the lastModified set by ReceiveImageTimeTaken, so the selfie time matches the
            // sending device.
            SetLastModifiedSelfiesTime(_tempPlayerDataGameMode, _tempPlayerData.lastModified);
            _tempPlayerData.SetTempPlayerPhoto(newImage);
        }
    }

    public void SetAddingNewPlayer(bool addingPlayer)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetAddingNewPlayer(addingPlayer);
        SetAddingNewPlayer_Internal(addingPlayer);
    }

    protected void SetAddingNewPlayer_Internal(bool addingPlayer)
    {
        _addingNewPlayer = addingPlayer;
    }

    public void SetRetakingPlayerPhoto(bool retakingPlayerPhoto)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetRetakingPlayerPhoto(retakingPlayerPhoto);
        SetRetakingPlayerPhoto_Internal(retakingPlayerPhoto);
    }

    protected void SetRetakingPlayerPhoto_Internal(bool retakingPlayerPhoto)
    {
        _retakingPlayerPhoto = retakingPlayerPhoto;
    }

    public void SetCurrentPlayerPhotoRetaken(bool retaken)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetCurrentPlayerPhotoRetaken(retaken);
        SetCurrentPlayerPhotoRetaken_Internal(retaken);
    }

    protected void SetCurrentPlayerPhotoRetaken_Internal(bool retaken)
    {
        _currentPlayerPhotoRetaken = retaken;
    }

    public void SetActivePlayer(GameMode gameMode, int activePlayerID)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetActivePlayer(gameMode, activePlayerID);
        SetActivePlayer_Internal(gameMode, activePlayerID);
    }

    protected void SetActivePlayer_Internal(GameMode gameMode, int activePlayerID)
    {
        GetPlayerDataListWrapper(gameMode).SetActivePlayer_Internal(activePlayerID);
    }

    public void ConfirmNewPlayer(GameMode gameMode, bool setActive)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallConfirmNewPlayer(gameMode, setActive);
        ConfirmNewPlayer_Internal(gameMode, setActive);
    }

    /// <summary>
    /// The photo is finalized before the list takes the player, so the stored entry holds the final
    /// texture.
    /// </summary>
    protected void ConfirmNewPlayer_Internal(GameMode gameMode, bool setActive)
    {
        _tempPlayerData.FinalizeTempPlayerPhoto();
        // Returns false when a player with this ID is already in the list. In that case nothing
        // else changes and only an error is logged.
        bool addSuccess = GetPlayerDataListWrapper(gameMode).ConfirmNewPlayer_Internal(_tempPlayerData);
        if (addSuccess)
        {
            // From here on the photo belongs to the list, so ClearTempPlayerData_Internal will not
            // unload it.
            _tempPlayerDataBecameNewPlayer = true;
            if (setActive)
                SetActivePlayer_Internal(gameMode, _tempPlayerData.playerID);
            // Competitive players also join the current team, stamped with the temp player's
            // lastModified.
            if (gameMode == GameMode.Competitive)
                CompetitiveModeManager.Singleton().AddPlayerIDToCurrentTeam(_tempPlayerData.playerID, _tempPlayerData.lastModified);
        }
        else
            Debug.LogError("The new player you are trying to add is already in the player data list. Something went wrong! \nNew Player has ID of " + _tempPlayerData.playerID);
    }

    public void SaveRetakenPhoto(bool setActive)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSaveRetakenPhoto(setActive);
        SaveRetakenPhoto_Internal(setActive);
    }

    /// <summary>
    /// Uses the temp data's own mode rather than a parameter, so a temp player must have been
    /// selected or created first. The stored player with the same ID receives the finalized photo.
    /// </summary>
    protected void SaveRetakenPhoto_Internal(bool setActive)
    {
        _tempPlayerData.FinalizeTempPlayerPhoto();

        GetPlayerDataFromID(_tempPlayerDataGameMode, _tempPlayerData.playerID).SetPlayerPhoto(_tempPlayerData.playerPhoto);
        if (setActive)
            SetActivePlayer_Internal(_tempPlayerDataGameMode, _tempPlayerData.playerID);
    }

	/// <summary>
	/// Passing false for syncOverNetwork clears only this device, even when a sync would otherwise
	/// happen.
	/// </summary>
	public void ClearAllPlayers(GameMode gameMode, bool manualResetWhileConnected, bool syncOverNetwork = true)
    {
		if (ShouldSyncOverNetwork() && syncOverNetwork)
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallClearAllPlayers(gameMode, manualResetWhileConnected);
		ClearAllPlayers_Internal(gameMode, manualResetWhileConnected);
	}

	protected void ClearAllPlayers_Internal(GameMode gameMode, bool manualResetWhileConnected)
	{
        // Temp data is cleared first so that a pending temp player does not outlive the list it
        // was meant for.
        ClearTempPlayerData_Internal();
		PlayerDataListWrapper playerListWrapper = GetPlayerDataListWrapper(gameMode);
		playerListWrapper.ClearAllPlayers_Internal(manualResetWhileConnected);
		// The wrapper's time after clearing is pushed to the mode managers so they match the
		// cleared list.
		SetLastModifiedSelfiesTime(gameMode, playerListWrapper.lastModifiedSelfiesTime);
	}

	public void ResetManualResetBools()
	{
		GetPlayerDataListWrapper(GameMode.Casual).ResetManualResetBool();
		GetPlayerDataListWrapper(GameMode.Competitive).ResetManualResetBool();
	}

    public void ClearTempPlayerData()
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallClearTempPlayerData();
        ClearTempPlayerData_Internal();
    }

    protected void ClearTempPlayerData_Internal()
    {
        // Unloads only a fresh temp photo that never joined a list and is fully loaded. A selected
        // existing player or a confirmed new one keeps its texture.
        if (!_tempPlayerIsExistingPlayer && !_tempPlayerDataBecameNewPlayer && _tempPlayerData != null && _tempPlayerData.fullyLoaded)
            _tempPlayerData.UnloadSelfieTexture();

        // Every flow flag is reset along with the data, which ends any add or retake in progress.
        _tempPlayerData = null;
        _tempPlayerDataGameMode = GameMode.None;
        _tempPlayerIsExistingPlayer = false;
        _tempPlayerDataBecameNewPlayer = false;
        _addingNewPlayer = false;
        _retakingPlayerPhoto = false;
        _currentPlayerPhotoRetaken = false;
    }

    public PlayerData GetActivePlayerData(GameMode gameMode)
    {
		return GetPlayerDataListWrapper(gameMode).GetActivePlayerData();
    }

    public PlayerData GetPlayerDataFromID(GameMode gameMode, int playerID)
    {
        return GetPlayerDataListWrapper(gameMode).GetPlayerDataFromID(playerID);
    }

	/// <summary>
	/// Starts a fresh buffer. The stored list is not touched until HandleAllPlayerDataReceived.
	/// </summary>
	public void PrepToReceivePlayerData(GameMode gameMode)
    {
		_transferringPlayerDataGameMode = gameMode;
		_receivingAllPlayerData = true;
        _receivedPlayerDataBuffer = new List<PlayerData>();
        ClearTempPlayerData_Internal();
    }

	public void AddTransferringPlayerData(PlayerData_NetworkStruct newPlayerData, float connectionPercent)
    {
		// Creates the buffer lazily in case PrepToReceivePlayerData did not run first.
		if(_receivedPlayerDataBuffer == null)
			_receivedPlayerDataBuffer = new List<PlayerData>();

        _playerWhoseDataIsBeingReceived = new PlayerData(newPlayerData);
        _receivedPlayerDataBuffer.Add(_playerWhoseDataIsBeingReceived);
        UIReconstructionFeedbackPopup.Doubleton(SOLBEZODisplayType.Primary).UpdateConnectionFeedback(connectionPercent);
    }

    public void GetIndividualPlayerPhotoChunk(int position, int length, byte[] chunk)
    {
        Texture2D newImage = ImageCompressionHelper.Singleton().GetImageChunk(position, length, chunk);

        if (newImage != null)
        {
            _playerWhoseDataIsBeingReceived.SetPlayerPhoto(newImage);

            // Players for a mode that is not on screen keep no texture in memory, which matches
            // what HandleChangeModeTextureLoading does on a mode switch.
            if (_transferringPlayerDataGameMode != ModeManager.Singleton().currentMode)
                _playerWhoseDataIsBeingReceived.UnloadSelfieTexture();

            // Sent only after a photo is complete, once per received player.
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallReadyToReceiveNextPlayer();
        }
    }

    public void HandleAllPlayerDataReceived(SOLBEZODisplayType displayType)
    {
		// This is the only place the stored list for the transfer mode changes, and it takes the
		// whole buffer at once.
		GetPlayerDataListWrapper(_transferringPlayerDataGameMode).ClobberAndSerializePlayerData(_receivedPlayerDataBuffer);

		_receivingAllPlayerData = false;
		_receivedPlayerDataBuffer = null;
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendPlayerDataReceived(_transferringPlayerDataGameMode);
        //if we're not "swapping" displays, than we should go to the screen flow state we receive, as it's build per-display
        ScreenFlowStateReconstructionPopup.Doubleton(displayType).HandlePlayerDataReceived(_transferringPlayerDataGameMode);
        // Reset last, because every step above still reads the transfer mode.
        _transferringPlayerDataGameMode = GameMode.None;
    }

	/// <summary>
	/// A group counts as fresh only in casual mode, with no manual reset while connected, and with
	/// an empty casual list.
	/// </summary>
	public bool IsFreshGroup()
    {
		if (ModeManager.Singleton().IsCompetitiveMode())
			return false;

		if (GetPlayerDataListWrapper(GameMode.Casual).groupDataHasBeenManuallyResetWhileConnected)
			return false;

		return (GetPlayerDataListWrapper(GameMode.Casual).playerDataList.Count <= 0);
    }

    public bool IsTyper()
    {
        return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input;
    }

    /// <summary>
    /// True only when the network layer is active and no Secondary network layer exists. With a
    /// Secondary layer, both displays run on this device and nothing needs to be sent.
    /// </summary>
    public bool ShouldSyncOverNetwork()
    {
        bool isDoubleDisplaySetup = SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary) != null;
        bool isNetworkSetup = SOLBEZO.IsNetworkLayerActive();
        return !isDoubleDisplaySetup && isNetworkSetup;
    }

    public void SerializeActivePlayer(GameMode gameMode)
    {
        if (ShouldSyncOverNetwork())
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSerializeActivePlayer(gameMode);
        SerializeActivePlayer_Internal(gameMode);
    }

    /// <summary>
    /// The wrapper returns the active player after serializing it, or null when no active player is
    /// found.
    /// </summary>
    protected void SerializeActivePlayer_Internal(GameMode gameMode)
    {
		PlayerData activePlayer = GetPlayerDataListWrapper(gameMode).SerializeActivePlayer_Internal();

        if (activePlayer != null)
        {
            // In competitive mode the player is also stored as the current team's round data.
            if (gameMode == GameMode.Competitive)
                CompetitiveModeManager.Singleton().SetCurrentRoundPlayerData(CompetitiveModeManager.Singleton().currentTeamIndex, activePlayer);

            // The selfie time only moves forward: with a stored time of 10:00, an active player
            // modified at 10:05 raises it, while one modified at 9:55 leaves it unchanged.
            if (activePlayer.lastModified > GetPlayerDataListWrapper(gameMode).lastModifiedSelfiesTime)
                SetLastModifiedSelfiesTime(gameMode, activePlayer.lastModified);
        }
        else
            Debug.LogError("Could not serialize active player because active player could not be found!");
    }

    /// <summary>
    /// Tells the other device to prepare, resets the index and sends the first player. Later
    /// players go out on further SendNextPlayerData calls.
    /// </summary>
    public void BeginSendingPlayerData(GameMode gameMode)
    {
        if (ShouldSyncOverNetwork())
        {
			SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallPrepToReceivePlayerData(gameMode);

            _currPlayerIndexToSend = -1;
            _sendingAllPlayerData = true;
			_transferringPlayerDataGameMode = gameMode;
            SendNextPlayerData();
        }
        else
            Debug.LogError("Should never try to send all player data over the network if we're processing both screens locally!");
    }

    /// <summary>
    /// Sends one player per call and does nothing when no transfer is active. Example with 3
    /// players: calls at indices 0, 1 and 2 send them with progress 0, 0.33 and 0.67. The fourth
    /// call reaches index 3, ends the transfer and reports all data sent. An empty list ends on the
    /// first call.
    /// </summary>
    public void SendNextPlayerData()
    {
        if (_sendingAllPlayerData)
        {
			PlayerDataListWrapper playerListWrapper = GetPlayerDataListWrapper(_transferringPlayerDataGameMode);

            _currPlayerIndexToSend++;

            if (_currPlayerIndexToSend < playerListWrapper.playerDataList.Count)
            {
                PlayerData currPlayer = playerListWrapper.playerDataList[_currPlayerIndexToSend];
                float iterateProgress = (float)_currPlayerIndexToSend / (float)playerListWrapper.playerDataList.Count;

                UIReconstructionFeedbackPopup.Doubleton(SOLBEZODisplayType.Primary).UpdateConnectionFeedback(iterateProgress);
                SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendInvidiualPlayerData(currPlayer.GetAsNetworkStruct(), iterateProgress);

                LargeFileChunker selfieChunker = ImageCompressionHelper.Singleton().MakeLargeFileChunker();

                // A texture that was not loaded is loaded only for the conversion and then
                // unloaded again, leaving memory as it was.
                bool texturePreviouslyLoaded = currPlayer.fullyLoaded;
                if (!texturePreviouslyLoaded)
                    currPlayer.LoadSelfieTexture();
                LargeFileChunker.DataChunk[] currPlayerAsDataChunks = selfieChunker.ConvertFileToDataChunkArray(ImageCompressionHelper.Singleton().GetImageAsResizedByteArray(currPlayer.playerPhoto, false));
                if (!texturePreviouslyLoaded)
                    currPlayer.UnloadSelfieTexture();

                // Uses the small image size here, unlike the large size used for a single temp
                // photo.
                SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallPrepareForNewChunkedImage(ImageCompressionHelper.Singleton().GetSmallImageSize(), ImageCompressionHelper.Singleton().GetSmallImageSize());
                for (int i = 0; i < currPlayerAsDataChunks.Length; i++)
                    SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSendIndividualPlayerPhotoChunk(currPlayerAsDataChunks[i].positionInArray, currPlayerAsDataChunks[i].totalChunksInArray, currPlayerAsDataChunks[i].myArray);
            }
            else
            {
                _sendingAllPlayerData = false;
                SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallAllPlayerDataSent();
            }
        }
    }

    //for an edge case -- say if an input device disconnects while still receiving group data, then the output device should clear its data
    protected void HandleConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption deviceOption, NetworkErrorPreset error)
    {
        FailOutOfPlayerSendingProcess();
    }
    protected void HandleManualDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole deviceRole, bool requestedfromOtherDevice)
    {
        FailOutOfPlayerSendingProcess();
    }
    protected void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole)
    {
        FailOutOfPlayerSendingProcess();
    }
    /// <summary>
    /// Sending takes precedence. A receiving transfer drops its buffer without passing it to the
    /// list wrapper, so the stored list stays as it was, and its temp data is cleared.
    /// </summary>
    protected void FailOutOfPlayerSendingProcess()
    {
        if (_sendingAllPlayerData)
        {
            _sendingAllPlayerData = false;
            _transferringPlayerDataGameMode = GameMode.None;
        }
        else if (_receivingAllPlayerData)
        {
            ClearTempPlayerData_Internal();
            _receivingAllPlayerData = false;
            _receivedPlayerDataBuffer = null;
            _transferringPlayerDataGameMode = GameMode.None;
        }
    }

    public int GetPlayerCount(GameMode gameMode)
    {
		return GetPlayerDataListWrapper(gameMode).GetPlayerCount();
    }

	/// <summary>
	/// Reads both wrapper fields directly, so Init must have run first.
	/// </summary>
	public int GetAllPlayersCount()
	{
		return _casualPlayers.GetPlayerCount() + _competitivePlayers.GetPlayerCount();
	}

	public void SetCanUseCamera(bool canUseCameraParam)
	{
		_canEnterCamera = canUseCameraParam;
	}

	public void SetHasCheckedCameraPermissions(bool hasCheckedCameraPermissionsParam)
	{
		_hasCheckedCameraPermission = hasCheckedCameraPermissionsParam;
	}

	public void SetCanNowUseCamera(bool nowCanUseCameraParam)
	{
		_nowCanUseCamera = nowCanUseCameraParam;
	}

	public static PlayerDataManager Singleton()
	{
		return _singleton;
	}

}
