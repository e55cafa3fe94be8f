/*
 * Links two devices over Photon PUN. Each networked call that SOLBEZONetworkLayer exposes is
 * overridden here: the override writes an Int16 id and its arguments into a SOLBEZOBufferWriter,
 * and the bytes go to the other clients in the room as a single RPC. On the receiving side,
 * ReceiveNetworkCall reads the id, and HandleNetworkCall looks up the matching Cmd method in a
 * table that Awake fills once. The call is then queued instead of run at once. Update drains that
 * queue every frame, and each Cmd method reads its own payload from the captured reader before
 * calling the base implementation on that device. For every id, the sender's write order and the
 * Cmd method's read order must match field for field.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;

/// <summary>
/// PUN delivers a PhotonView's RPCs to the components on that view's GameObject. That is how a call
/// sent from the other device reaches ReceiveNetworkCall on this component.
/// </summary>
[RequireComponent (typeof(Photon.Pun.PhotonView))] 
public class SOLBEZONetworkLayerPUN : SOLBEZONetworkLayer 
{
	/// <summary>
	/// Must reference the PhotonView on this object, which RequireComponent guarantees exists.
	/// SendNetworkCall uses it for every outgoing call.
	/// </summary>
	[SerializeField] protected Photon.Pun.PhotonView _photonView;

	/// <summary>
	/// Guard flag for Awake. It stays false until the table is filled and the peer id is cached,
	/// then stays true for the life of the instance. Nothing in this class sets it back to false.
	/// </summary>
	protected bool _initialized;
	/// <summary>
	/// Set once in Awake, inside the same guard as the table.
	/// </summary>
	protected string _targetDevicePeerId;
	/// <summary>
	/// Maps each wire id to the Cmd method that decodes that call's payload. It is filled once in
	/// Awake.
	/// </summary>
	protected Dictionary<short, Action<SOLBEZOBufferReader>> _functionTable = new Dictionary<short, Action<SOLBEZOBufferReader>>();
	/// <summary>
	/// Calls received since the last Update. Only HandleNetworkCall adds to it.
	/// </summary>
	protected List<Action> _queuedMessages = new List<Action>();
	/// <summary>
	/// Scratch list for the batch running this frame. It is empty outside Update's loop, unless a
	/// handler threw, in which case it holds the calls that had not yet run.
	/// </summary>
	protected List<Action> _messagesToExecuteThisFrame = new List<Action>();

	/// <summary>
	/// Defers a received call into _queuedMessages instead of running it here, so game logic only
	/// runs inside Update. An unknown id, or an id mapped to a null delegate, is logged and
	/// dropped.
	/// </summary>
	protected void HandleNetworkCall(short functionId, SOLBEZOBufferReader reader)
	{
		// Ids missing from the table arrive when the two devices register different sets of calls.
		// They are dropped rather than thrown, so later messages still get through.
		if (_functionTable.ContainsKey(functionId))
		{
			// The ContainsKey check just above means this indexer always finds the key, so the
			// lookup cannot throw KeyNotFoundException.
			var function = _functionTable[functionId];
			
			// The lambda captures this reader. Its position is just past the id, so the handler
			// reads the payload from there when it runs in Update.
			if (function != null)
				_queuedMessages.Add(() => function(reader));
			else
				UnityEngine.Debug.LogError("accessed null delegate for functionId " + functionId);
		}
		else
		{
			// Reached for any id of zero or more that Awake never registered. The reader and its
			// unread payload are discarded along with the call.
			UnityEngine.Debug.LogError("Could not find function with Id " + functionId);
		}
	}

	/// <summary>
	/// Remote entry point. The method name must stay "ReceiveNetworkCall", because SendNetworkCall
	/// invokes it by that string through Photon.
	/// </summary>
	[PunRPC]
	public void ReceiveNetworkCall(byte[] data)
	{
		// Every message begins with an Int16 function id, followed by that call's payload in the
		// order its sender wrote it.
		SOLBEZOBufferReader reader = new SOLBEZOBufferReader(data);

		// -1 only survives if the read below fails, and a failed read returns early. Any negative
		// id that is actually received is ignored by the check further down.
		short functionId = -1; 
		
		// A buffer too short to hold an id throws here. The message is reported to Crashlytics and
		// dropped, without reaching the queue.
		try { functionId = reader.ReadInt16(); }
		catch (SystemException exception) { CrashlyticsManager.LogException("MultiPeer Read Error", "Couldn't read the functionID from a MultiPeer RawDataEvent", exception); return; }

		// Only non-negative ids are dispatched. Negative ids are dropped with no log.
		if (functionId >= 0)
			HandleNetworkCall(functionId, reader);
	}
	
	// This is being used to send binary data
	protected void SendNetworkCall(SOLBEZOBufferWriter buffer, bool reliable)
	{
		// Sends the whole buffer as a single byte[] argument to every other client in the room,
		// never back to this one. The boolean parameter plays no part in the send.
		_photonView.RPC("ReceiveNetworkCall", RpcTarget.Others, new object[] { buffer.AsArray() });
	}

	/// <summary>
	/// Drops calls that were received but not yet run, so no queued closure runs against a
	/// destroyed component.
	/// </summary>
	protected void OnDestroy()
	{
		// Also clears any leftover calls that a throwing handler left behind, which the next
		// Update would otherwise have retried first.
		_messagesToExecuteThisFrame.Clear();
		// Clearing both lists also releases the captured readers and the handler delegates, which
		// are bound to this instance because every Cmd method is an instance method.
		_queuedMessages.Clear();
	}
	
	/// <summary>
	/// Runs every call that was queued before this frame started. A handler that sends or receives
	/// more calls during the loop adds to _queuedMessages, not to the list being walked, so those
	/// calls run next frame.
	/// </summary>
	protected void Update()
	{
		// we add messages to a queue when they come in, if we try to execute messages while adding to the queue we get exception errors
		
		_messagesToExecuteThisFrame.AddRange(_queuedMessages);
		// Cleared straight after the snapshot so no call runs twice. Anything queued from here on
		// waits for the next Update.
		_queuedMessages.Clear();

		// Count is read on every pass, but only the snapshot list is walked, and nothing adds to
		// it during the loop.
		int i = 0;
		// Worked example: three calls A, B and C, where B throws. i is 1 when B throws, so finally
		// removes Math.Min(2, 3) = 2 entries and only C remains. C runs first on the next frame,
		// ahead of the calls queued during that frame. With no throw, i ends at 3 and Math.Min(4,
		// 3) = 3 clears the list. With an empty list, Math.Min(1, 0) = 0 removes nothing.
		try
		{
			// i is declared outside the loop so that finally can see how far the loop got. The
			// exception itself still leaves Update once finally has run, so later calls in the
			// batch wait for the next frame.
			for (; i < _messagesToExecuteThisFrame.Count; ++i)
				_messagesToExecuteThisFrame[i]();
		}
		finally
		{
			// Calls that ran, and the one that threw, are removed so they never run twice. If a
			// handler throws, the calls after it stay in the list and run on the next Update.
			_messagesToExecuteThisFrame.RemoveRange(0, Math.Min(i + 1, _messagesToExecuteThisFrame.Count));
		}
	}

	/// <summary>
	/// Builds the id-to-handler table once per instance. Every id a peer may send needs an entry
	/// here with a handler that reads exactly what the matching sender writes.
	/// </summary>
	protected override void Awake()
	{
		// Guards against filling the table a second time. Dictionary.Add throws on a duplicate
		// key, so a repeat fill, or two ids with the same numeric value, would stop Awake.
		if (!_initialized)
		{
			// Each key is a NetworkCallIDs value cast to short, the same cast every sender applies
			// when it writes the id. After that cast the value must not be negative, because
			// ReceiveNetworkCall drops negative ids before they reach this table.
			_functionTable.Add((short)NetworkCallIDs.SendAppVersion			, CmdSOLBEZOCallSendAppVersion);
			_functionTable.Add((short)NetworkCallIDs.DeterminePermission		, CmdSOLBEZOCallDeterminePermission);
			_functionTable.Add((short)NetworkCallIDs.ReceivePermission		, CmdSOLBEZOCallReceivePermissionFromOtherDevice);
			_functionTable.Add((short)NetworkCallIDs.SendReceiptOfAction		, CmdSOLBEZOCallSendReceiptOfAction);
			_functionTable.Add((short)NetworkCallIDs.ActionReceivedByOther	, CmdSOLBEZOCallActionReceivedByOtherDevice);
			_functionTable.Add((short)NetworkCallIDs.ReenableInteractivity	, CmdSOLBEZOCallReenableInteractivity);
			_functionTable.Add((short)NetworkCallIDs.PopGameState				, CmdSOLBEZOCallPopGameState);
			// The id name and the handler name differ here. Only this table, together with the id
			// that SOLBEZOCallPushGameStatePauseMenuFeedback writes, ties the pause-menu call to
			// CmdSOLBEZOCallPushGameStatePauseMenuFeedback.
			_functionTable.Add((short)NetworkCallIDs.PushGameStatePause		, CmdSOLBEZOCallPushGameStatePauseMenuFeedback);
			_functionTable.Add((short)NetworkCallIDs.PushGameStateOtherDevice	, CmdSOLBEZOCallPushGameStateOtherDeviceInNativePopup);
			_functionTable.Add((short)NetworkCallIDs.PopGameStateOtherDevice	, CmdSOLBEZOCallPopGameStateOtherDeviceInNativePopup);
			// PushPopFeedbackRequest maps to the handler that pushes the popup, and
			// PopFeedbackRequest on the next line maps to the one that closes it. The two
			// directions travel under separate ids.
			_functionTable.Add((short)NetworkCallIDs.PushPopFeedbackRequest	, CmdSOLBEZOCallPushFeedbackRequestPopup);
			_functionTable.Add((short)NetworkCallIDs.PopFeedbackRequest		, CmdSOLBEZOCallCloseFeedbackRequestPopup);
			_functionTable.Add((short)NetworkCallIDs.PauseTutorialVideo		, CmdSOLBEZOCallPauseTutorialVideo);
			_functionTable.Add((short)NetworkCallIDs.PauseTutorialReceipt		, CmdSOLBEZOCallSendPauseTutorialVideoReceipt);
			_functionTable.Add((short)NetworkCallIDs.ClosePauseMenuFeedback	, CmdSOLBEZOCallClosePauseMenuFeedback);
			_functionTable.Add((short)NetworkCallIDs.ClosePauseGuesserFeedback, CmdSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback);
			_functionTable.Add((short)NetworkCallIDs.PushPopVideoFeedback		, CmdSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup);
			_functionTable.Add((short)NetworkCallIDs.PushPopVideoPlayer		, CmdSOLBEZOCallPushGameStateVideoPlayerPopup);
			_functionTable.Add((short)NetworkCallIDs.PushPopPurchase			, CmdSOLBEZOCallPushPurchaseFeedbackPopup);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateTyper		, CmdSOLBEZOCallSetGameStateTyperGameplay);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateGuesser		, CmdSOLBEZOCallSetGameStateGuesserGameplay);
			_functionTable.Add((short)NetworkCallIDs.SetGameStatePackSelect	, CmdSOLBEZOCallSetGameStatePackSelect);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateResults		, CmdSOLBEZOCallSetGameStateResultsScreen);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateSticker		, CmdSOLBEZOCallSetGameStateStickerPlacement);
			_functionTable.Add((short)NetworkCallIDs.SetGameStatePlayerFeed	, CmdSOLBEZOCallSetGameStatePlayerSelectFeedback);
			_functionTable.Add((short)NetworkCallIDs.SetAddingNewPlayer		, CmdSOLBEZOCallSetAddingNewPlayer);
			_functionTable.Add((short)NetworkCallIDs.SetRetakingPlayerPhoto	, CmdSOLBEZOCallSetRetakingPlayerPhoto);
			_functionTable.Add((short)NetworkCallIDs.SetCurrentPlayerPhotoRetaken, CmdSOLBEZOCallSetCurrentPlayerPhotoRetaken);
			_functionTable.Add((short)NetworkCallIDs.SetActivePlayer			, CmdSOLBEZOCallSetActivePlayer);
			_functionTable.Add((short)NetworkCallIDs.SelectPlayer				, CmdSOLBEZOCallSelectPlayerTemporarily);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateSelect		, CmdSOLBEZOCallSetGameStatePlayerSelect);
			_functionTable.Add((short)NetworkCallIDs.SaveRoundEndData			, CmdSOLBEZOCallSaveRoundEndData);
			_functionTable.Add((short)NetworkCallIDs.GameplayFinished			, CmdSOLBEZOCallGameplayFinished);
			_functionTable.Add((short)NetworkCallIDs.PackSelectAction			, CmdSOLBEZOCallSendPackSelectAction);
			_functionTable.Add((short)NetworkCallIDs.BouncePackInfo			, CmdSOLBEZOCallBouncePackInfoPopup);
			_functionTable.Add((short)NetworkCallIDs.PackSelectPushNote		, CmdSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState);
			_functionTable.Add((short)NetworkCallIDs.PlayerSelectTransitionIn , CmdSOLBEZOCallPlayerSelectOtherScreenTransitionComplete);
			_functionTable.Add((short)NetworkCallIDs.TransitionToPlayerMenu	, CmdSOLBEZOCallTransitionToPlayerMenu);
			_functionTable.Add((short)NetworkCallIDs.TransitionToConfirmPlayer, CmdSOLBEZOCallTransitionToConfirmPlayer);
			_functionTable.Add((short)NetworkCallIDs.TransitionToRetakePhoto	, CmdSOLBEZOCallTransitionToRetakePhoto);
			_functionTable.Add((short)NetworkCallIDs.TransitionToNewPhoto		, CmdSOLBEZOCallTransitionToNewPhoto);
			_functionTable.Add((short)NetworkCallIDs.TransitionToConfirmPhoto	, CmdSOLBEZOCallTransitionToConfirmPhoto);
			_functionTable.Add((short)NetworkCallIDs.EndRound					, CmdSOLBEZOCallEndRound);
			_functionTable.Add((short)NetworkCallIDs.SendRoundAnalytics		, CmdSOLBEZOCallSendGuesserRoundFinishedAnalyticsData);
			_functionTable.Add((short)NetworkCallIDs.SetActiveTriviaCache		, CmdSOLBEZOCallSetActiveTriviaCache);
			// This handler has no SOLBEZOCall prefix, matching the base PlayPackSelectedSound it
			// overrides. The three settings handlers near the end of the table follow the same
			// naming.
			_functionTable.Add((short)NetworkCallIDs.PlayPackSelectSound		, CmdPlayPackSelectedSound);
			_functionTable.Add((short)NetworkCallIDs.PullPackEntry			, CmdSOLBEZOCallPullTriviaPackEntry);
			_functionTable.Add((short)NetworkCallIDs.StartOtherDeviceScore	, CmdSOLBEZOCallStartOtherDeviceRoundScore);
			_functionTable.Add((short)NetworkCallIDs.RoundIntroShowPhrase		, CmdSOLBEZOCallShowGuesserTriviaPackEntryInfo);
			_functionTable.Add((short)NetworkCallIDs.SetGameplayState			, CmdSOLBEZOCallSetGameplayState);
			_functionTable.Add((short)NetworkCallIDs.StateChangedReceived		, CmdSOLBEZOCallStateChangeReceived);
			_functionTable.Add((short)NetworkCallIDs.StartEndingTransition	, CmdSOLBEZOCallStartEndingTransition);
			_functionTable.Add((short)NetworkCallIDs.GameplayIntroCountdown	, CmdSOLBEZOCallGuesserGameplayIntroEnterCountdown);
			_functionTable.Add((short)NetworkCallIDs.GameplayIntroCallout		, CmdSOLBEZOCallGuesserGameplayIntroGameplayCallout);
			_functionTable.Add((short)NetworkCallIDs.GameplayOutro			, CmdSOLBEZOCallGuesserGameplayOutroShowScore);
			_functionTable.Add((short)NetworkCallIDs.BounceIntroTimer			, CmdSOLBEZOCallBounceGuesserGameplayIntroTimer);
			_functionTable.Add((short)NetworkCallIDs.SetGameplayTimer			, CmdSOLBEZOCallSetGuesserGameplayTimer);
			_functionTable.Add((short)NetworkCallIDs.SyncGameplayTimer		, CmdSOLBEZOCallSyncGameplayTimerToGuesser);
			_functionTable.Add((short)NetworkCallIDs.AckTimerSet				, CmdSOLBEZOCallAcknowledgeTimerSetOverNetwork);
			_functionTable.Add((short)NetworkCallIDs.Show60Seconds			, CmdSOLBEZOCallShowGuesserSixtySecondsWarning);
			_functionTable.Add((short)NetworkCallIDs.Show30Seconds			, CmdSOLBEZOCallShowGuesserThirtySecondsWarning);
			_functionTable.Add((short)NetworkCallIDs.Show10Seconds			, CmdSOLBEZOCallShowGuesserTenSecondsWarning);
			_functionTable.Add((short)NetworkCallIDs.SendEmoji				, CmdSOLBEZOCallSendGuesserEmoji);
			_functionTable.Add((short)NetworkCallIDs.SendReconEmoji			, CmdSOLBEZOCallSendGuesserReconstructionEmoji);
			_functionTable.Add((short)NetworkCallIDs.DestroyGuesserEmoji		, CmdSOLBEZOCallDestroyGuesserEmoji);
			_functionTable.Add((short)NetworkCallIDs.SendFillerEmoji			, CmdSOLBEZOCallSendFillerEmojiToGuesser);
			_functionTable.Add((short)NetworkCallIDs.ResolveTriviaPackEntry	, CmdSOLBEZOCallResolveTriviaPackEntry);
			_functionTable.Add((short)NetworkCallIDs.UpdateScoreReconstruction, CmdSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction);
			_functionTable.Add((short)NetworkCallIDs.SyncReconDeviceInfo		, CmdSOLBEZOCallSyncReconstructionDeviceInfo);
			_functionTable.Add((short)NetworkCallIDs.SendCasualData			, CmdSOLBEZOCallSendCasualReconstructionData);
			_functionTable.Add((short)NetworkCallIDs.SendCompetitiveData		, CmdSOLBEZOCallSendCompetitiveReconstructionData);
			_functionTable.Add((short)NetworkCallIDs.SendLastTimeModBinary	, CmdSOLBEZOCallSendGroupLastTimeModifiedBinary);
			_functionTable.Add((short)NetworkCallIDs.FinalReconstruction		, CmdSOLBEZOCallSendFinalReconstructionReadyConfirmation);
			_functionTable.Add((short)NetworkCallIDs.PrepToReceivePlayerData	, CmdSOLBEZOCallPrepToReceivePlayerData);
			_functionTable.Add((short)NetworkCallIDs.SendPlayerData			, CmdSOLBEZOCallSendInvidiualPlayerData);
			_functionTable.Add((short)NetworkCallIDs.SendPlayerPhoto			, CmdSOLBEZOCallSendIndividualPlayerPhotoChunk);
			_functionTable.Add((short)NetworkCallIDs.ReadyForNextPlayer		, CmdSOLBEZOCallReadyToReceiveNextPlayer);
			_functionTable.Add((short)NetworkCallIDs.AllPlayerDataSent		, CmdSOLBEZOCallAllPlayerDataSent);
			_functionTable.Add((short)NetworkCallIDs.PlayerDataReceived		, CmdSOLBEZOCallSendPlayerDataReceived);
			_functionTable.Add((short)NetworkCallIDs.ReadyForNextTriviaEntry	, CmdSOLBEZOCallReadyForNextTriviaPackEntry);
			_functionTable.Add((short)NetworkCallIDs.SyncGPTM					, CmdSOLBEZOCallSyncSyncGameplayTestModeSettings);
			_functionTable.Add((short)NetworkCallIDs.SyncTestContSettings		, CmdSOLBEZOCallSyncPlayableWorkingContentSettings);
			_functionTable.Add((short)NetworkCallIDs.ImageReceived			, CmdSOLBEZOCallSendReceiptOfImage);
			_functionTable.Add((short)NetworkCallIDs.CreateTempPlayer			, CmdSOLBEZOCallCreateTempPlayer);
			_functionTable.Add((short)NetworkCallIDs.PrepForNewChunkedImage	, CmdSOLBEZOCallPrepareForNewChunkedImage);
			_functionTable.Add((short)NetworkCallIDs.SendImageTimeTaken		, CmdSOLBEZOCallSendImageTimeTaken);
			// SendChunk and SendSmallChunk share a payload layout but have separate ids, so each
			// one reaches its own base method on arrival.
			_functionTable.Add((short)NetworkCallIDs.SendChunk				, CmdSOLBEZOCallSendImageChunk);
			_functionTable.Add((short)NetworkCallIDs.SendSmallChunk			, CmdSOLBEZOCallSendSmallImageChunk);
			_functionTable.Add((short)NetworkCallIDs.ConfirmNewPlayerSetup	, CmdSOLBEZOCallConfirmNewPlayer);
			_functionTable.Add((short)NetworkCallIDs.ConfirmRetakePhotoSetup	, CmdSOLBEZOCallSaveRetakenPhoto);
			_functionTable.Add((short)NetworkCallIDs.ClearAllPlayers			, CmdSOLBEZOCallClearAllPlayers);
			_functionTable.Add((short)NetworkCallIDs.ClearTempPlayerData		, CmdSOLBEZOCallClearTempPlayerData);
			_functionTable.Add((short)NetworkCallIDs.SerializeActivePlayer	, CmdSOLBEZOCallSerializeActivePlayer);
			_functionTable.Add((short)NetworkCallIDs.IncrementStkrProgBar		, CmdSOLBEZOCallIncrementStickerRewardProgressBar);
			_functionTable.Add((short)NetworkCallIDs.ProgBarRewardComplete	, CmdSOLBEZOCallPlayProgressBarRewardAnimation);
			_functionTable.Add((short)NetworkCallIDs.PlayGetRewardAnim		, CmdSOLBEZOCallPlayGetRewardAnimation);
			_functionTable.Add((short)NetworkCallIDs.RevealStickerRewards		, CmdSOLBEZOCallRevealStickerRewards);
			_functionTable.Add((short)NetworkCallIDs.RewardSelected			, CmdSOLBEZOCallRewardSelected);
			// The settings toggles are registered like every game call. A change on one device is
			// therefore applied on the other device in the Update that follows the RPC's arrival.
			_functionTable.Add((short)NetworkCallIDs.SetMusicEnabled			, CmdSetMusicEnabled);
			_functionTable.Add((short)NetworkCallIDs.SetSfxEnabled			, CmdSetSfxEnabled);
			_functionTable.Add((short)NetworkCallIDs.SetGiphEnabled			, CmdSetGiphyEnabled);
			
			// Entries from here down cover the mode, team, pass and versus calls. They follow the
			// same rule: one distinct id per handler.
			_functionTable.Add((short)NetworkCallIDs.PushPopChooseMode		, CmdSOLBEZOCallPushGameStateChooseModePopup);
			_functionTable.Add((short)NetworkCallIDs.ResetMode				, CmdSOLBEZOCallResetMode);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateTyperTeam	, CmdSOLBEZOCallSetGameStateTyperTeamSetup);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateGuesserTeam  , CmdSOLBEZOCallSetGameStateGuesserTeamSetup); 		
			_functionTable.Add((short)NetworkCallIDs.ChangeTeamChoice			, CmdSOLBEZOCallChangeTeamChoice);
			_functionTable.Add((short)NetworkCallIDs.SetTeams					, CmdSOLBEZOCallSetTeams);
			_functionTable.Add((short)NetworkCallIDs.DoWheelSequence			, CmdSOLBEZOCallDoWheelSequence);
			_functionTable.Add((short)NetworkCallIDs.ConfirmTeam				, CmdSOLBEZOCallConfirmTeamOrderAndSetToNextScreen);		
			_functionTable.Add((short)NetworkCallIDs.SetGameStatePassPhone	, CmdSOLBEZOCallSetGameStatePassPhone);
			_functionTable.Add((short)NetworkCallIDs.SetTeamRoundScore		, CmdSOLBEZOCallSetCurrentTeamRoundScore);
			_functionTable.Add((short)NetworkCallIDs.SetCurrentTeamIndex		, CmdSOLBEZOCallSetCurrenTeamIndex);
			_functionTable.Add((short)NetworkCallIDs.SetRoundIndex			, CmdSOLBEZOCallSetCurrentRoundIndex);
			_functionTable.Add((short)NetworkCallIDs.SetPackChooser			, CmdSOLBEZOCallSetWhoseTurnToChoosePack);
			_functionTable.Add((short)NetworkCallIDs.SetMatchScores			, CmdSOLBEZOCallSetMatchScores);
			_functionTable.Add((short)NetworkCallIDs.ResetCMData				, CmdSOLBEZOCallResetCompetitiveModeData);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateRoundOver	, CmdSOLBEZOCallSetGameStateRoundOver);
			_functionTable.Add((short)NetworkCallIDs.SetGameStatePlayAgain	, CmdSOLBEZOCallSetGameStatePlayAgain);
			_functionTable.Add((short)NetworkCallIDs.SetCurrentMode			, CmdSOLBEZOCallSetCurrentMode);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateWatch		, CmdSOLBEZOCallSetGameStateWatchOtherScreen);
			_functionTable.Add((short)NetworkCallIDs.SetGameStateModeSplash	, CmdSOLBEZOCallSetGameStateModeSplash);
			_functionTable.Add((short)NetworkCallIDs.DoRecon					, CmdSOLBEZOCallDoReconstructionCompetitiveMode);
			_functionTable.Add((short)NetworkCallIDs.SetCMScreen				, CmdSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave);
			_functionTable.Add((short)NetworkCallIDs.SetCasScreen				, CmdSOLBEZOCallSetCasualModeReconstructionScreen);
			_functionTable.Add((short)NetworkCallIDs.SetRoundEnd				, CmdSOLBEZOCallSetRoundEndData);
			_functionTable.Add((short)NetworkCallIDs.SetGameOver				, CmdSOLBEZOCallSetGameOverData);
			_functionTable.Add((short)NetworkCallIDs.SetGameStatePassPurchase	, CmdSOLBEZOCallSetGameStatePassPurchaseSuccessful);
			_functionTable.Add((short)NetworkCallIDs.PassPurchaseActivateTyper, CmdSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput);
			_functionTable.Add((short)NetworkCallIDs.SyncPassInfo				, CmdSOLBEZOCallSyncPassInfo);
			_functionTable.Add((short)NetworkCallIDs.SyncWinBanner			, CmdSOLBEZOCallSyncWeltafenBannerEnabledOnTyper);
			_functionTable.Add((short)NetworkCallIDs.SetShowPackUnlocked		, CmdSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen);
			_functionTable.Add((short)NetworkCallIDs.TriggerEmojiLauncher     , CmdSOLBEZOCallTriggerEmojiLauncher);
			_functionTable.Add((short)NetworkCallIDs.SpawnBalloon				, CmdSOLBEZOCallSpawnBalloon);
			_functionTable.Add((short)NetworkCallIDs.TapBalloon				, CmdSOLBEZOCallTapBalloon);
			_functionTable.Add((short)NetworkCallIDs.PushGameStateUnlockedPack	, CmdSOLBEZOCallPushGameStateUnlockedPackSelect);
			_functionTable.Add((short)NetworkCallIDs.PopGameStateUnlockedPack	, CmdSOLBEZOCallPopGameStateUnlockedPackSelect);
			_functionTable.Add((short)NetworkCallIDs.PushGameStatePassExpiration, CmdSOLBEZOCallPushGameStatePassExpirationPopup);
			_functionTable.Add((short)NetworkCallIDs.PopGameStatePassExpiration, CmdSOLBEZOCallPopGameStatePassExpirationPopup);
			_functionTable.Add((short)NetworkCallIDs.OpenLinkToPage			, CmdSOLBEZOCallOpenLinkToAppStorePage);
			_functionTable.Add((short)NetworkCallIDs.SetupPurchaseStore		, CmdSOLBEZOCallSetupPassPurchaseStore);
			_functionTable.Add((short)NetworkCallIDs.SetPurchaseButtonsText	, CmdSOLBEZOCallSetPassPurchaseButtonsText);
			_functionTable.Add((short)NetworkCallIDs.HidePurchaseButtonsText	, CmdSOLBEZOCallHidePassPurchaseButtonsText);
			_functionTable.Add((short)NetworkCallIDs.ShowVersusAcceptedPopup	, CmdSOLBEZOCallShowVersusChallengeAcceptedPopup);
			_functionTable.Add((short)NetworkCallIDs.HideVersusAcceptedPopup	, CmdSOLBEZOCallHideVersusChallengeAcceptedPopup);
			_functionTable.Add((short)NetworkCallIDs.ShowVersusWonPopup		, CmdSOLBEZOCallShowVersusChallengeWonPopup);
			_functionTable.Add((short)NetworkCallIDs.HideVersusWonPopup		, CmdSOLBEZOCallHideVersusChallengeWonPopup);
			_functionTable.Add((short)NetworkCallIDs.PrecacheVersusPrizes		, CmdSOLBEZOCallPrecacheVersusPrizeImages);
			// A new call needs three things: an entry here, an override that writes that id, and a
			// Cmd method that reads exactly its payload. Without the entry, the receiver logs
			// "Could not find function with Id" and drops the call.
			_functionTable.Add((short)NetworkCallIDs.SyncPackUnlocks			, CmdSOLBEZOCallSyncPackUnlocks);
			
			// Cached once, together with the table, under the same guard.
			this._targetDevicePeerId = SOLBEZO.GetConnectedDeviceOption().deviceID;
			// Set only after every Add has returned, so the flag is true only once the whole table
			// exists.
			this._initialized = true;
		}
		
		// Runs whether or not the table was already built.
		base.Awake();
	}

	/// <summary>
	/// Pattern used by every call below: the override packs its arguments and sends them. The Cmd
	/// method on the other device unpacks them and calls the base implementation, so the action
	/// runs locally there. Calling base instead of the override keeps the receiver from sending the
	/// call straight back.
	/// </summary>
	public override void SOLBEZOCallSendAppVersion(string appVersion)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		// The id is always written first, because ReceiveNetworkCall reads an Int16 before
		// anything else. No field may be written ahead of it, in this or any other override.
		writer.Write((short)NetworkCallIDs.SendAppVersion);
		writer.Write(appVersion);
		
		// The RPC goes out at once, but the other device runs the call only in its next Update
		// after the message arrives, never inside the RPC callback.
		SendNetworkCall(writer, true);
	}
	
	/// <summary>
	/// Reads fields in the same order the sender wrote them. Every Cmd method depends on this, and
	/// any reordering on one side breaks decoding for that id.
	/// </summary>
	public void CmdSOLBEZOCallSendAppVersion(SOLBEZOBufferReader buffer)
	{
		// ReadString has to undo the writer's string encoding exactly. Here the version is the
		// only field, so nothing is read after it.
		string appVersion = buffer.ReadString();
		base.SOLBEZOCallSendAppVersion(appVersion);
	}

	/// <summary>
	/// Writes the DeterminePermission id and the action. The table routes it to
	/// CmdSOLBEZOCallDeterminePermission, which runs base.SOLBEZOCallDeterminePermission on the
	/// other device with the same action value.
	/// </summary>
	public override void SOLBEZOCallDeterminePermission(NetworkedAction action)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.DeterminePermission);
		// Enums travel as Int32. The receiver casts back without checking the range, so an enum
		// value that only one device knows still arrives as its raw number.
		writer.Write((int)action);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallDeterminePermission(SOLBEZOBufferReader buffer)
	{
		// The cast accepts any Int32 value, including ones that are not defined in
		// NetworkedAction.
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();
		base.SOLBEZOCallDeterminePermission(action);
	}

	/// <summary>
	/// The action is sent back together with the decision, so the answer carries one more field
	/// than the request above under a separate id.
	/// </summary>
	public override void SOLBEZOCallReceivePermissionFromOtherDevice(NetworkedAction action, bool allowAction)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ReceivePermission);
		// Order on the wire: action as Int32, then allowAction as a boolean.
		writer.Write((int)action);
		writer.Write(allowAction);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallReceivePermissionFromOtherDevice(SOLBEZOBufferReader buffer)
	{
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();
		// Reads the boolean after the Int32, in the same order it was written.
		bool allowAction = buffer.ReadBoolean();
		base.SOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction);
	}

	/// <summary>
	/// SendReceiptOfAction and ActionReceivedByOther below carry the same single Int32 action. Only
	/// the id tells them apart when they arrive.
	/// </summary>
	public override void SOLBEZOCallSendReceiptOfAction(NetworkedAction action)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendReceiptOfAction);
		writer.Write((int)action);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendReceiptOfAction(SOLBEZOBufferReader buffer)
	{
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();
		base.SOLBEZOCallSendReceiptOfAction(action);
	}

	public override void SOLBEZOCallActionReceivedByOtherDevice(NetworkedAction action)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ActionReceivedByOther);
		writer.Write((int)action);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Decodes the same single Int32 as CmdSOLBEZOCallSendReceiptOfAction but forwards it to a
	/// different base method, so mapping the two ids the other way round would decode without error
	/// and run the wrong action.
	/// </summary>
	public void CmdSOLBEZOCallActionReceivedByOtherDevice(SOLBEZOBufferReader buffer)
	{
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();
		base.SOLBEZOCallActionReceivedByOtherDevice(action);
	}

	/// <summary>
	/// Calls without arguments send only the Int16 id. The receiver reads nothing more before
	/// running the base call.
	/// </summary>
	public override void SOLBEZOCallReenableInteractivity()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ReenableInteractivity);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// The buffer is not read. The id alone carries this call.
	/// </summary>
	public void CmdSOLBEZOCallReenableInteractivity(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallReenableInteractivity();
	}

	/// <summary>
	/// Sent with only the PopGameState id. The other device pops through base, and no argument says
	/// which state is on top.
	/// </summary>
	public override void SOLBEZOCallPopGameState()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PopGameState);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPopGameState(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPopGameState();
	}

	/// <summary>
	/// The id written here is PushGameStatePause, whose name does not match the method. The Awake
	/// table is what routes it back to CmdSOLBEZOCallPushGameStatePauseMenuFeedback.
	/// </summary>
	public override void SOLBEZOCallPushGameStatePauseMenuFeedback()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushGameStatePause);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStatePauseMenuFeedback(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStatePauseMenuFeedback();
	}

	/// <summary>
	/// Order on the wire: the animateIn flag, then the string. Swapping them on one side would
	/// misread both fields.
	/// </summary>
	public override void SOLBEZOCallPushGameStateOtherDeviceInNativePopup(bool animateIn, string textToShow)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushGameStateOtherDevice);
		writer.Write(animateIn);
		writer.Write(textToShow);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStateOtherDeviceInNativePopup(SOLBEZOBufferReader buffer)
	{
		bool animateIn = buffer.ReadBoolean();
		string textToShow = buffer.ReadString();
		base.SOLBEZOCallPushGameStateOtherDeviceInNativePopup(animateIn, textToShow);
	}

	/// <summary>
	/// PopGameStateOtherDevice carries no payload. The push counterpart above sends a flag and
	/// text, but the pop needs neither.
	/// </summary>
	public override void SOLBEZOCallPopGameStateOtherDeviceInNativePopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PopGameStateOtherDevice);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPopGameStateOtherDeviceInNativePopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPopGameStateOtherDeviceInNativePopup();
	}

	/// <summary>
	/// Uses the PushPopFeedbackRequest id. The matching close call uses PopFeedbackRequest and adds
	/// one boolean, so opening and closing the popup are two separate messages.
	/// </summary>
	public override void SOLBEZOCallPushFeedbackRequestPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushPopFeedbackRequest);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushFeedbackRequestPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushFeedbackRequestPopup();
	}

	/// <summary>
	/// One boolean follows the id. The receiver reads it with ReadBoolean and passes it unchanged
	/// to the base close method.
	/// </summary>
	public override void SOLBEZOCallCloseFeedbackRequestPopup(bool acceptedReminder)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PopFeedbackRequest);
		writer.Write(acceptedReminder);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallCloseFeedbackRequestPopup(SOLBEZOBufferReader buffer)
	{
		bool acceptedReminder = buffer.ReadBoolean();
		base.SOLBEZOCallCloseFeedbackRequestPopup(acceptedReminder);
	}

	/// <summary>
	/// PauseTutorialVideo and the receipt call below are separate ids with no payload. A pause
	/// request and its receipt therefore arrive as two distinct queued calls.
	/// </summary>
	public override void SOLBEZOCallPauseTutorialVideo()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PauseTutorialVideo);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPauseTutorialVideo(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPauseTutorialVideo();
	}

	/// <summary>
	/// The receipt goes out under PauseTutorialReceipt and runs
	/// base.SOLBEZOCallSendPauseTutorialVideoReceipt on the other device.
	/// </summary>
	public override void SOLBEZOCallSendPauseTutorialVideoReceipt()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PauseTutorialReceipt);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendPauseTutorialVideoReceipt(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSendPauseTutorialVideoReceipt();
	}

	/// <summary>
	/// Closes the pause menu on the other device without a payload. The guesser variant below also
	/// sends the gameplay timer.
	/// </summary>
	public override void SOLBEZOCallClosePauseMenuFeedback()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ClosePauseMenuFeedback);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallClosePauseMenuFeedback(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallClosePauseMenuFeedback();
	}

	/// <summary>
	/// The timer goes as a Single, a 4-byte float, and is read back with ReadSingle.
	/// </summary>
	public override void SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(float gameplayTimer)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ClosePauseGuesserFeedback);
		writer.Write(gameplayTimer);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(SOLBEZOBufferReader buffer)
	{
		float gameplayTimer = buffer.ReadSingle();
		base.SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(gameplayTimer);
	}

	/// <summary>
	/// The id name is PushPopVideoFeedback, but the handler it maps to only calls the push method
	/// in base.
	/// </summary>
	public override void SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushPopVideoFeedback);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup();
	}

	/// <summary>
	/// PushPopVideoPlayer follows the same pattern: the name mentions both directions, and the
	/// handler calls only the push method in base.
	/// </summary>
	public override void SOLBEZOCallPushGameStateVideoPlayerPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushPopVideoPlayer);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStateVideoPlayerPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStateVideoPlayerPopup();
	}

	/// <summary>
	/// PushPopPurchase also maps to a handler that only pushes the purchase feedback popup.
	/// </summary>
	public override void SOLBEZOCallPushPurchaseFeedbackPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushPopPurchase);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushPurchaseFeedbackPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushPurchaseFeedbackPopup();
	}

	/// <summary>
	/// SetGameStateTyperGameplay and SetGameStateGuesserGameplay below are separate ids with no
	/// payload, so the receiver enters whichever of the two states the sender named.
	/// </summary>
	public override void SOLBEZOCallSetGameStateTyperGameplay()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateTyper);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateTyperGameplay(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateTyperGameplay();
	}

	public override void SOLBEZOCallSetGameStateGuesserGameplay()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateGuesser);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateGuesserGameplay(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateGuesserGameplay();
	}

	/// <summary>
	/// Pack select, results and sticker placement below each have their own id and no payload. The
	/// id alone picks which base state setter runs.
	/// </summary>
	public override void SOLBEZOCallSetGameStatePackSelect()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStatePackSelect);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePackSelect(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStatePackSelect();
	}

	public override void SOLBEZOCallSetGameStateResultsScreen()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateResults);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateResultsScreen(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateResultsScreen();
	}

	public override void SOLBEZOCallSetGameStateStickerPlacement()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateSticker);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateStickerPlacement(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateStickerPlacement();
	}

	/// <summary>
	/// One boolean after the SetGameStatePlayerFeed id, read back with ReadBoolean. This differs
	/// from SetGameStateSelect further down, which sends no payload.
	/// </summary>
	public override void SOLBEZOCallSetGameStatePlayerSelectFeedback(bool transitionToGameplay)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStatePlayerFeed);
		writer.Write(transitionToGameplay);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePlayerSelectFeedback(SOLBEZOBufferReader buffer)
	{
		bool transitionToGameplay = buffer.ReadBoolean();
		base.SOLBEZOCallSetGameStatePlayerSelectFeedback(transitionToGameplay);
	}

	/// <summary>
	/// A single boolean under SetAddingNewPlayer. The receiver hands it unchanged to
	/// base.SOLBEZOCallSetAddingNewPlayer.
	/// </summary>
	public override void SOLBEZOCallSetAddingNewPlayer(bool addingNewPlayer)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetAddingNewPlayer);
		writer.Write(addingNewPlayer);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetAddingNewPlayer(SOLBEZOBufferReader buffer)
	{
		bool addingNewPlayer = buffer.ReadBoolean();
		base.SOLBEZOCallSetAddingNewPlayer(addingNewPlayer);
	}

	public override void SOLBEZOCallSetRetakingPlayerPhoto(bool retakingPlayerPhoto)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetRetakingPlayerPhoto);
		writer.Write(retakingPlayerPhoto);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetRetakingPlayerPhoto(SOLBEZOBufferReader buffer)
	{
		bool retakingPlayerPhoto = buffer.ReadBoolean();
		base.SOLBEZOCallSetRetakingPlayerPhoto(retakingPlayerPhoto);
	}

	/// <summary>
	/// SetRetakingPlayerPhoto and SetCurrentPlayerPhotoRetaken both send one boolean. If their
	/// table entries were swapped, both would still decode but would call the wrong base method.
	/// </summary>
	public override void SOLBEZOCallSetCurrentPlayerPhotoRetaken(bool retaken)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetCurrentPlayerPhotoRetaken);
		writer.Write(retaken);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCurrentPlayerPhotoRetaken(SOLBEZOBufferReader buffer)
	{
		bool retaken = buffer.ReadBoolean();
		base.SOLBEZOCallSetCurrentPlayerPhotoRetaken(retaken);
	}

	/// <summary>
	/// Order on the wire: the mode as Int32, then the player id as Int32.
	/// </summary>
	public override void SOLBEZOCallSetActivePlayer(GameMode gameMode, int activePlayerID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetActivePlayer);
		writer.Write((int)gameMode);
		writer.Write(activePlayerID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetActivePlayer(SOLBEZOBufferReader buffer)
	{
		// The mode is read before the id. Both are Int32, so a swap on one side would decode
		// without error and pass the player id in as the mode.
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		int activePlayerID = buffer.ReadInt32();
		base.SOLBEZOCallSetActivePlayer(gameMode, activePlayerID);
	}

	/// <summary>
	/// Same two Int32 fields as SetActivePlayer, mode first, but sent under the SelectPlayer id to
	/// a separate base method.
	/// </summary>
	public override void SOLBEZOCallSelectPlayerTemporarily(GameMode gameMode, int playerID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SelectPlayer);
		writer.Write((int)gameMode);
		writer.Write(playerID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSelectPlayerTemporarily(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		int playerID = buffer.ReadInt32();
		base.SOLBEZOCallSelectPlayerTemporarily(gameMode, playerID);
	}

	/// <summary>
	/// The SetGameStateSelect id carries no payload, unlike SetGameStatePlayerFeed above, which
	/// sends the transitionToGameplay flag.
	/// </summary>
	public override void SOLBEZOCallSetGameStatePlayerSelect()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateSelect);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePlayerSelect(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStatePlayerSelect();
	}

	/// <summary>
	/// SaveRoundEndData carries no scores, only the id. The receiver's base method runs with no
	/// arguments.
	/// </summary>
	public override void SOLBEZOCallSaveRoundEndData()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SaveRoundEndData);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSaveRoundEndData(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSaveRoundEndData();
	}

	/// <summary>
	/// GameplayFinished is a bare id. The other device runs base.SOLBEZOCallGameplayFinished once,
	/// when its queue reaches the call.
	/// </summary>
	public override void SOLBEZOCallGameplayFinished()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.GameplayFinished);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallGameplayFinished(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallGameplayFinished();
	}

	/// <summary>
	/// The tracked values follow the Int32 action and are encoded by SOLBEZOSerializationMethods. The
	/// matching Read on the receiver has to consume exactly the same bytes.
	/// </summary>
	public override void SOLBEZOCallSendPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PackSelectAction);
		writer.Write((int)action);
		// Nothing follows the tracked values, so their size only has to match between this Write
		// and ReadPackSelectTrackedValues on the receiver.
		SOLBEZOSerializationMethods.Write(writer, trackedValues);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// The action is read first, then the tracked values, matching the write order.
	/// </summary>
	public void CmdSOLBEZOCallSendPackSelectAction(SOLBEZOBufferReader buffer)
	{
		PackSelectAction action			= (PackSelectAction)buffer.ReadInt32();
		PackSelectTrackedValues result	= SOLBEZOSerializationMethods.ReadPackSelectTrackedValues(buffer);
		base.SOLBEZOCallSendPackSelectAction(action, result);
	}

	/// <summary>
	/// BouncePackInfo carries nothing but the id.
	/// </summary>
	public override void SOLBEZOCallBouncePackInfoPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.BouncePackInfo);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallBouncePackInfoPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallBouncePackInfoPopup();
	}

	/// <summary>
	/// The nested State enum goes as Int32, followed by the animate flag.
	/// </summary>
	public override void SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state, bool animate)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PackSelectPushNote);
		writer.Write((int)state);
		writer.Write(animate);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(SOLBEZOBufferReader buffer)
	{
		// The cast to the nested State enum does no range check, like every other enum cast in
		// this class.
		PackSelectPushNotificationSlideout.State state = (PackSelectPushNotificationSlideout.State)buffer.ReadInt32();
		bool animate = buffer.ReadBoolean();
		base.SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(state, animate);
	}

	/// <summary>
	/// The PlayerSelectTransitionIn id maps to
	/// CmdSOLBEZOCallPlayerSelectOtherScreenTransitionComplete. The id name and the method name
	/// differ.
	/// </summary>
	public override void SOLBEZOCallPlayerSelectOtherScreenTransitionComplete()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PlayerSelectTransitionIn);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPlayerSelectOtherScreenTransitionComplete(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPlayerSelectOtherScreenTransitionComplete();
	}

	/// <summary>
	/// The five Transition calls from here on share one shape: an id with no payload, with the
	/// receiver calling the base method of the same name.
	/// </summary>
	public override void SOLBEZOCallTransitionToPlayerMenu()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TransitionToPlayerMenu);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTransitionToPlayerMenu(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallTransitionToPlayerMenu();
	}

	public override void SOLBEZOCallTransitionToConfirmPlayer()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TransitionToConfirmPlayer);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTransitionToConfirmPlayer(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallTransitionToConfirmPlayer();
	}

	public override void SOLBEZOCallTransitionToRetakePhoto()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TransitionToRetakePhoto);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTransitionToRetakePhoto(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallTransitionToRetakePhoto();
	}

	public override void SOLBEZOCallTransitionToNewPhoto()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TransitionToNewPhoto);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTransitionToNewPhoto(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallTransitionToNewPhoto();
	}

	public override void SOLBEZOCallTransitionToConfirmPhoto()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TransitionToConfirmPhoto);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTransitionToConfirmPhoto(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallTransitionToConfirmPhoto();
	}

	/// <summary>
	/// EndRound sends only its id. Round data moves through the separate SetRoundEndData and
	/// SaveRoundEndData calls.
	/// </summary>
	public override void SOLBEZOCallEndRound()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.EndRound);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallEndRound(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallEndRound();
	}

	/// <summary>
	/// Six fields in a fixed order: bool, string, int, int, int, bool. The receiver reads them in
	/// exactly this order.
	/// </summary>
	public override void SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendRoundAnalytics);
		writer.Write(manualRoundQuit);
		writer.Write(packName);
		writer.Write(packID);
		writer.Write(score);
		writer.Write(phrasesSkipped);
		writer.Write(isRandomPack);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Reads the six fields in the order they were written.
	/// </summary>
	public void CmdSOLBEZOCallSendGuesserRoundFinishedAnalyticsData(SOLBEZOBufferReader buffer)
	{
		bool manualRoundQuit	= buffer.ReadBoolean();
		string packName			= buffer.ReadString();
		int packID				= buffer.ReadInt32();
		int score				= buffer.ReadInt32();
		int phrasesSkipped		= buffer.ReadInt32();
		bool isRandomPack		= buffer.ReadBoolean();
		base.SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(manualRoundQuit, packName, packID, score, phrasesSkipped, isRandomPack);
	}

	/// <summary>
	/// packID as Int32, then the random-pack flag. CmdSOLBEZOCallSetActiveTriviaCache reads them
	/// back in that order.
	/// </summary>
	public override void SOLBEZOCallSetActiveTriviaCache(int packID, bool isRandomPack)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetActiveTriviaCache);
		writer.Write(packID);
		writer.Write(isRandomPack);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetActiveTriviaCache(SOLBEZOBufferReader buffer)
	{
		int packID = buffer.ReadInt32();
		bool isRandomPack = buffer.ReadBoolean();
		base.SOLBEZOCallSetActiveTriviaCache(packID, isRandomPack);
	}

	/// <summary>
	/// Overrides PlayPackSelectedSound rather than an SOLBEZOCall method. Its handler,
	/// CmdPlayPackSelectedSound, is registered under the PlayPackSelectSound id.
	/// </summary>
	public override void PlayPackSelectedSound()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PlayPackSelectSound);

		SendNetworkCall(writer, true);
	}

	public void CmdPlayPackSelectedSound(SOLBEZOBufferReader buffer)
	{
		base.PlayPackSelectedSound();
	}

	/// <summary>
	/// entryID as Int32, then the cache flag.
	/// </summary>
	public override void SOLBEZOCallPullTriviaPackEntry(int entryID, bool cacheGuesserCurrentPhraseData)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PullPackEntry);
		writer.Write(entryID);
		writer.Write(cacheGuesserCurrentPhraseData);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPullTriviaPackEntry(SOLBEZOBufferReader buffer)
	{
		int entryID						= buffer.ReadInt32();
		bool cacheGuesserCurrentPhraseData	= buffer.ReadBoolean();
		base.SOLBEZOCallPullTriviaPackEntry(entryID, cacheGuesserCurrentPhraseData);
	}

	/// <summary>
	/// roundScore, then totalScore, both Int32. A swap on one side would decode silently and
	/// exchange the two scores.
	/// </summary>
	public override void SOLBEZOCallStartOtherDeviceRoundScore(int roundScore, int totalScore)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.StartOtherDeviceScore);
		writer.Write(roundScore);
		writer.Write(totalScore);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallStartOtherDeviceRoundScore(SOLBEZOBufferReader buffer)
	{
		int roundScore	= buffer.ReadInt32();
		int totalScore	= buffer.ReadInt32();
		base.SOLBEZOCallStartOtherDeviceRoundScore(roundScore, totalScore);
	}

	/// <summary>
	/// The RoundIntroShowPhrase id maps to CmdSOLBEZOCallShowGuesserTriviaPackEntryInfo, which
	/// takes no payload.
	/// </summary>
	public override void SOLBEZOCallShowGuesserTriviaPackEntryInfo()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.RoundIntroShowPhrase);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowGuesserTriviaPackEntryInfo(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallShowGuesserTriviaPackEntryInfo();
	}

	/// <summary>
	/// The state travels as a string, not as an enum number. The receiver's base method gets the
	/// exact text the sender passed.
	/// </summary>
	public override void SOLBEZOCallSetGameplayState(string stateTypeString)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameplayState);
		writer.Write(stateTypeString);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameplayState(SOLBEZOBufferReader buffer)
	{
		string stateTypeString = buffer.ReadString();
		base.SOLBEZOCallSetGameplayState(stateTypeString);
	}

	/// <summary>
	/// StateChangedReceived is a bare id. The receiver runs base.SOLBEZOCallStateChangeReceived
	/// with no arguments.
	/// </summary>
	public override void SOLBEZOCallStateChangeReceived()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.StateChangedReceived);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallStateChangeReceived(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallStateChangeReceived();
	}

	/// <summary>
	/// StartEndingTransition, followed below by the intro countdown, the intro callout and the
	/// outro score. Each is a bare id that selects one base method.
	/// </summary>
	public override void SOLBEZOCallStartEndingTransition()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.StartEndingTransition);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallStartEndingTransition(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallStartEndingTransition();
	}

	public override void SOLBEZOCallGuesserGameplayIntroEnterCountdown()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.GameplayIntroCountdown);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallGuesserGameplayIntroEnterCountdown(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallGuesserGameplayIntroEnterCountdown();
	}

	public override void SOLBEZOCallGuesserGameplayIntroGameplayCallout()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.GameplayIntroCallout);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallGuesserGameplayIntroGameplayCallout(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallGuesserGameplayIntroGameplayCallout();
	}

	public override void SOLBEZOCallGuesserGameplayOutroShowScore()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.GameplayOutro);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallGuesserGameplayOutroShowScore(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallGuesserGameplayOutroShowScore();
	}

	/// <summary>
	/// counterIndex is written as a plain Int32 after the BounceIntroTimer id.
	/// </summary>
	public override void SOLBEZOCallBounceGuesserGameplayIntroTimer(int counterIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.BounceIntroTimer);
		writer.Write(counterIndex);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallBounceGuesserGameplayIntroTimer(SOLBEZOBufferReader buffer)
	{
		int counterIndex = buffer.ReadInt32();
		base.SOLBEZOCallBounceGuesserGameplayIntroTimer(counterIndex);
	}

	/// <summary>
	/// The timer float comes first, then the reconstructing flag.
	/// </summary>
	public override void SOLBEZOCallSetGuesserGameplayTimer(float timerValue, bool reconstructing)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameplayTimer);
		writer.Write(timerValue);
		writer.Write(reconstructing);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGuesserGameplayTimer(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		bool reconstructing = buffer.ReadBoolean();
		base.SOLBEZOCallSetGuesserGameplayTimer(timerValue, reconstructing);
	}

	/// <summary>
	/// SyncGameplayTimer, AckTimerSet and the three warnings below each carry only the timer float,
	/// so their payloads are alike. The id alone chooses the base method.
	/// </summary>
	public override void SOLBEZOCallSyncGameplayTimerToGuesser(float timerValue)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncGameplayTimer);
		writer.Write(timerValue);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSyncGameplayTimerToGuesser(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		base.SOLBEZOCallSyncGameplayTimerToGuesser(timerValue);
	}

	public override void SOLBEZOCallAcknowledgeTimerSetOverNetwork(float timerValue)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.AckTimerSet);
		writer.Write(timerValue);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallAcknowledgeTimerSetOverNetwork(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		base.SOLBEZOCallAcknowledgeTimerSetOverNetwork(timerValue);
	}

	public override void SOLBEZOCallShowGuesserSixtySecondsWarning(float timerValue)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.Show60Seconds);
		writer.Write(timerValue);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowGuesserSixtySecondsWarning(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		base.SOLBEZOCallShowGuesserSixtySecondsWarning(timerValue);
	}

	public override void SOLBEZOCallShowGuesserThirtySecondsWarning(float timerValue)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.Show30Seconds);
		writer.Write(timerValue);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowGuesserThirtySecondsWarning(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		base.SOLBEZOCallShowGuesserThirtySecondsWarning(timerValue);
	}

	public override void SOLBEZOCallShowGuesserTenSecondsWarning(float timerValue)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.Show10Seconds);
		writer.Write(timerValue);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowGuesserTenSecondsWarning(SOLBEZOBufferReader buffer)
	{
		float timerValue = buffer.ReadSingle();
		base.SOLBEZOCallShowGuesserTenSecondsWarning(timerValue);
	}

	/// <summary>
	/// The struct is encoded by SOLBEZOSerializationMethods and comes before the display id, so its
	/// reader has to consume exactly what its writer produced.
	/// </summary>
	public override void SOLBEZOCallSendGuesserEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendEmoji);
		SOLBEZOSerializationMethods.Write(writer, emojiDatabaseEntry_NetworkStruct);
		writer.Write(emojiDisplayID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendGuesserEmoji(SOLBEZOBufferReader buffer)
	{
		EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct(buffer);
		int emojiDisplayID = buffer.ReadInt32();
		base.SOLBEZOCallSendGuesserEmoji(emojiDatabaseEntry, emojiDisplayID);
	}

	/// <summary>
	/// Same payload as SendGuesserEmoji, struct then display id, under the SendReconEmoji id and
	/// forwarded to the reconstruction variant in base.
	/// </summary>
	public override void SOLBEZOCallSendGuesserReconstructionEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendReconEmoji);
		SOLBEZOSerializationMethods.Write(writer, emojiDatabaseEntry_NetworkStruct);
		writer.Write(emojiDisplayID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendGuesserReconstructionEmoji(SOLBEZOBufferReader buffer)
	{
		EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct(buffer);
		int emojiDisplayID = buffer.ReadInt32();
		base.SOLBEZOCallSendGuesserReconstructionEmoji(emojiDatabaseEntry_NetworkStruct, emojiDisplayID);
	}

	/// <summary>
	/// displayID is the only field, an Int32. The base method receives it unchanged.
	/// </summary>
	public override void SOLBEZOCallDestroyGuesserEmoji(int displayID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.DestroyGuesserEmoji);
		writer.Write(displayID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallDestroyGuesserEmoji(SOLBEZOBufferReader buffer)
	{
		int displayID = buffer.ReadInt32();
		base.SOLBEZOCallDestroyGuesserEmoji(displayID);
	}

	/// <summary>
	/// Layout: count, then each struct, then timeLeft. The count is cast to short and read back as
	/// UInt16, so counts from 0 to 65535 round-trip. Above that the high bits are lost, for example
	/// 70000 arrives as 4464, and the later fields would be read from the wrong place. A null array
	/// throws at Length before anything is sent.
	/// </summary>
	public override void SOLBEZOCallSendFillerEmojiToGuesser(EmojiDatabaseEntry_NetworkStruct[] fillerEmoji, float timeLeft)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendFillerEmoji);
		writer.Write((short)fillerEmoji.Length);

		// One struct per element, in array order. The receiver fills indexes 0 to count minus 1 in
		// that same order.
		for (int i = 0; i < fillerEmoji.Length; ++i)
		{
			SOLBEZOSerializationMethods.Write(writer, fillerEmoji[i]);
		}

		writer.Write(timeLeft);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Reading the count as unsigned gives 0 to 65535. A count of zero yields an empty array, and
	/// timeLeft is then read right after the count.
	/// </summary>
	public void CmdSOLBEZOCallSendFillerEmojiToGuesser(SOLBEZOBufferReader buffer)
	{
		// Example: three entries go out as count 3, then three structs, then timeLeft. This reads
		// 3, allocates three slots, and reads the three structs before reading the float.
		int fillerEmojiLength = buffer.ReadUInt16();
		EmojiDatabaseEntry_NetworkStruct[] fillerEmoji = new EmojiDatabaseEntry_NetworkStruct[fillerEmojiLength];

		for (int i = 0; i < fillerEmojiLength; ++i)
		{
			fillerEmoji[i] = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct(buffer);
		}

		float timeLeft = buffer.ReadSingle();

		base.SOLBEZOCallSendFillerEmojiToGuesser(fillerEmoji, timeLeft);
	}

	/// <summary>
	/// Seven fields in a fixed order. timeLeft is the only float, sitting between the two trailing
	/// ints and the final bool.
	/// </summary>
	public override void SOLBEZOCallResolveTriviaPackEntry(bool scored, int nextPackID, int nextPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ResolveTriviaPackEntry);
		writer.Write(scored);
		writer.Write(nextPackID);
		writer.Write(nextPackEntryID);
		writer.Write(newScore);
		writer.Write(newPhrasesSkipped);
		writer.Write(timeLeft);
		writer.Write(isRandomPack);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Order must match the writer: bool, four Int32 values, Single, bool.
	/// </summary>
	public void CmdSOLBEZOCallResolveTriviaPackEntry(SOLBEZOBufferReader buffer)
	{
		bool scored				= buffer.ReadBoolean();
		int nextPackID			= buffer.ReadInt32();
		int nextPackEntryID		= buffer.ReadInt32();
		int newScore			= buffer.ReadInt32();
		int newPhrasesSkipped	= buffer.ReadInt32();
		float timeLeft			= buffer.ReadSingle();
		bool isRandomPack		= buffer.ReadBoolean();

		base.SOLBEZOCallResolveTriviaPackEntry(scored, nextPackID, nextPackEntryID, newScore, newPhrasesSkipped, timeLeft, isRandomPack);
	}

	/// <summary>
	/// newScore, then phrasesSkipped, both Int32 and in that order.
	/// </summary>
	public override void SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(int newScore, int phrasesSkipped)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.UpdateScoreReconstruction);
		writer.Write(newScore);
		writer.Write(phrasesSkipped);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(SOLBEZOBufferReader buffer)
	{
		int newScore = buffer.ReadInt32();
		int phrasesSkipped = buffer.ReadInt32();
		base.SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(newScore, phrasesSkipped);
	}

	/// <summary>
	/// Encoded entirely by SOLBEZOSerializationMethods. The matching Read method has to mirror its
	/// Write.
	/// </summary>
	public override void SOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncReconDeviceInfo);
		SOLBEZOSerializationMethods.Write(writer, deviceInfo);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZOBufferReader buffer)
	{
		SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo = SOLBEZOSerializationMethods.ReadSOLBEZODiscoveredDeviceOptionDeviceInfoStruct(buffer);
		base.SOLBEZOCallSyncReconstructionDeviceInfo(deviceInfo);
	}

	/// <summary>
	/// The struct comes first, then the flag, string, flag, string, flag. The two strings are
	/// separated by a boolean, so any reorder would misread both.
	/// </summary>
	public override void SOLBEZOCallSendCasualReconstructionData(CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendCasualData);
		SOLBEZOSerializationMethods.Write(writer, data);
		writer.Write(initiatedConnection);
		writer.Write(gameID);
		writer.Write(gameIDIsFresh);
		writer.Write(connectionID);
		writer.Write(shouldShowWeltafenBanner);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Reads in the written order: struct, bool, string, bool, string, bool.
	/// </summary>
	public void CmdSOLBEZOCallSendCasualReconstructionData(SOLBEZOBufferReader buffer)
	{
		CasualModeReconstructionData.NetworkStruct data = SOLBEZOSerializationMethods.ReadCasualModeReconstructionDataNetworkStruct(buffer);
		bool initiatedConnection = buffer.ReadBoolean();
		string gameID = buffer.ReadString();
		bool gameIDIsFresh = buffer.ReadBoolean();
		string connectionID = buffer.ReadString();
		bool shouldShowWeltafenBanner = buffer.ReadBoolean();
		base.SOLBEZOCallSendCasualReconstructionData(data, initiatedConnection, gameID, gameIDIsFresh, connectionID, shouldShowWeltafenBanner);
	}

	/// <summary>
	/// The competitive data is the whole payload. Nothing is read after
	/// ReadCompetitiveModeDataNetworkStruct returns.
	/// </summary>
	public override void SOLBEZOCallSendCompetitiveReconstructionData(CompetitiveModeData.NetworkStruct data)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendCompetitiveData);
		SOLBEZOSerializationMethods.Write(writer, data);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendCompetitiveReconstructionData(SOLBEZOBufferReader buffer)
	{
		CompetitiveModeData.NetworkStruct data = SOLBEZOSerializationMethods.ReadCompetitiveModeDataNetworkStruct(buffer);
		base.SOLBEZOCallSendCompetitiveReconstructionData(data);
	}

	/// <summary>
	/// The mode as Int32, then the time as a 64-bit integer, read back with ReadInt64.
	/// </summary>
	public override void SOLBEZOCallSendGroupLastTimeModifiedBinary(GameMode gameMode, long timeModifiedBinary)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendLastTimeModBinary);
		writer.Write((int)gameMode);
		// The long goes out as a 64-bit value, and the receiver reads it with ReadInt64. Reading
		// it as Int32 would leave four bytes unread.
		writer.Write(timeModifiedBinary);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendGroupLastTimeModifiedBinary(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		long timeModifiedBinary = buffer.ReadInt64();

		base.SOLBEZOCallSendGroupLastTimeModifiedBinary(gameMode, timeModifiedBinary);
	}

	/// <summary>
	/// FinalReconstruction is a bare id that maps to
	/// CmdSOLBEZOCallSendFinalReconstructionReadyConfirmation.
	/// </summary>
	public override void SOLBEZOCallSendFinalReconstructionReadyConfirmation()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.FinalReconstruction);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendFinalReconstructionReadyConfirmation(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSendFinalReconstructionReadyConfirmation();
	}

	/// <summary>
	/// The mode as Int32, read back and cast to GameMode without a range check.
	/// </summary>
	public override void SOLBEZOCallPrepToReceivePlayerData(GameMode gameMode)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PrepToReceivePlayerData);
		writer.Write((int)gameMode);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPrepToReceivePlayerData(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		base.SOLBEZOCallPrepToReceivePlayerData(gameMode);
	}

	/// <summary>
	/// The player struct comes first and the progress float last.
	/// </summary>
	public override void SOLBEZOCallSendInvidiualPlayerData(PlayerData_NetworkStruct playerData, float connectionPercent)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendPlayerData);
		SOLBEZOSerializationMethods.Write(writer, playerData);
		writer.Write(connectionPercent);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendInvidiualPlayerData(SOLBEZOBufferReader buffer)
	{
		PlayerData_NetworkStruct playerData = SOLBEZOSerializationMethods.ReadPlayerData_NetworkStruct(buffer);
		float connectionPercent = buffer.ReadSingle();
		base.SOLBEZOCallSendInvidiualPlayerData(playerData, connectionPercent);
	}

	/// <summary>
	/// Layout: position, length, byte count, then the bytes one at a time. The byte count uses the
	/// same short/UInt16 pair, so a chunk holds at most 65535 bytes. Past that the count wraps, and
	/// the receiver reads too few bytes.
	/// </summary>
	public override void SOLBEZOCallSendIndividualPlayerPhotoChunk(int position, int length, byte[] chunk)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendPlayerPhoto);
		writer.Write(position);
		// length is sent as given and is never compared with chunk.Length by this layer.
		writer.Write(length);
		// Written as short but read as UInt16, so 40000 goes out as -25536 and comes back as
		// 40000.
		writer.Write((short)chunk.Length);

		// Each byte is its own Write call, which matches the receiver's ReadByte loop one for one.
		for (int idx = 0; idx < chunk.Length; idx++)
			writer.Write(chunk[idx]);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// position and length are passed through unread by this layer. Only chunkSize decides how many
	/// bytes are taken from the buffer.
	/// </summary>
	public void CmdSOLBEZOCallSendIndividualPlayerPhotoChunk(SOLBEZOBufferReader buffer)
	{
		int position		= buffer.ReadInt32();
		int length			= buffer.ReadInt32();

		int chunkSize		= buffer.ReadUInt16();
		byte[] chunk		= new byte[chunkSize];
		// Bytes are copied one at a time. A zero chunkSize yields an empty array.
		for (int idx = 0; idx < chunkSize; idx++)
			chunk[idx] = buffer.ReadByte();

		base.SOLBEZOCallSendIndividualPlayerPhotoChunk(position, length, chunk);
	}

	/// <summary>
	/// ReadyForNextPlayer is a bare id. The receiver calls
	/// base.SOLBEZOCallReadyToReceiveNextPlayer.
	/// </summary>
	public override void SOLBEZOCallReadyToReceiveNextPlayer()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ReadyForNextPlayer);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallReadyToReceiveNextPlayer(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallReadyToReceiveNextPlayer();
	}

	/// <summary>
	/// AllPlayerDataSent is also a bare id, under its own name in the table.
	/// </summary>
	public override void SOLBEZOCallAllPlayerDataSent()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.AllPlayerDataSent);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallAllPlayerDataSent(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallAllPlayerDataSent();
	}

	/// <summary>
	/// PlayerDataReceived carries the mode as Int32, like PrepToReceivePlayerData above.
	/// </summary>
	public override void SOLBEZOCallSendPlayerDataReceived(GameMode gameMode)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PlayerDataReceived);
		writer.Write((int)gameMode);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendPlayerDataReceived(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		base.SOLBEZOCallSendPlayerDataReceived(gameMode);
	}

	/// <summary>
	/// ReadyForNextTriviaEntry maps to CmdSOLBEZOCallReadyForNextTriviaPackEntry and carries
	/// nothing else.
	/// </summary>
	public override void SOLBEZOCallReadyForNextTriviaPackEntry()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ReadyForNextTriviaEntry);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallReadyForNextTriviaPackEntry(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallReadyForNextTriviaPackEntry();
	}

	/// <summary>
	/// The mode as Int32, then the step count with the same short/UInt16 limit of 65535, then one
	/// boolean per step.
	/// </summary>
	public override void SOLBEZOCallSyncSyncGameplayTestModeSettings(GameplayTestMode gameplayTestMode, bool[] includedSteps)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncGPTM);
		writer.Write((int)gameplayTestMode);
		// Example: five steps go out as count 5 followed by five booleans. The receiver reads 5 as
		// UInt16 and allocates bool[5].
		writer.Write((short)includedSteps.Length);

		for (int idx = 0; idx < includedSteps.Length; idx++)
			writer.Write(includedSteps[idx]);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// An array length of zero gives an empty steps array.
	/// </summary>
	public void CmdSOLBEZOCallSyncSyncGameplayTestModeSettings(SOLBEZOBufferReader buffer)
	{
		GameplayTestMode gameplayTestMode = (GameplayTestMode)buffer.ReadInt32();
		int arrayLength = buffer.ReadUInt16();
		bool[] includedSteps = new bool[arrayLength];
		for (int idx = 0; idx < arrayLength; idx++)
			includedSteps[idx] = buffer.ReadBoolean();

		base.SOLBEZOCallSyncSyncGameplayTestModeSettings(gameplayTestMode, includedSteps);
	}

	/// <summary>
	/// The flag comes before the count, unlike the call above where the mode comes first.
	/// </summary>
	public override void SOLBEZOCallSyncPlayableWorkingContentSettings(bool playableWorkingContent, bool[] includedSteps)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncTestContSettings);
		writer.Write(playableWorkingContent);
		// Same short cast as the test mode call above, so the same 65535-step ceiling applies.
		writer.Write((short)includedSteps.Length);

		for (int idx = 0; idx < includedSteps.Length; idx++)
			writer.Write(includedSteps[idx]);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSyncPlayableWorkingContentSettings(SOLBEZOBufferReader buffer)
	{
		bool playableWorkingContent = buffer.ReadBoolean();
		int arrayLength = buffer.ReadUInt16();
		bool[] includedSteps = new bool[arrayLength];
		for (int idx = 0; idx < arrayLength; idx++)
			includedSteps[idx] = buffer.ReadBoolean();

		base.SOLBEZOCallSyncPlayableWorkingContentSettings(playableWorkingContent, includedSteps);
	}

	/// <summary>
	/// ImageReceived is a bare id that maps to CmdSOLBEZOCallSendReceiptOfImage.
	/// </summary>
	public override void SOLBEZOCallSendReceiptOfImage()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ImageReceived);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendReceiptOfImage(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSendReceiptOfImage();
	}

	/// <summary>
	/// The mode as Int32, then playerID as Int32, the same layout as SetActivePlayer under the
	/// CreateTempPlayer id.
	/// </summary>
	public override void SOLBEZOCallCreateTempPlayer(GameMode gameMode, int playerID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.CreateTempPlayer);
		writer.Write((int)gameMode);
		writer.Write(playerID);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallCreateTempPlayer(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode	= (GameMode)buffer.ReadInt32();
		int playerID		= buffer.ReadInt32();
		base.SOLBEZOCallCreateTempPlayer(gameMode, playerID);
	}

	/// <summary>
	/// Width, then height, both Int32.
	/// </summary>
	public override void SOLBEZOCallPrepareForNewChunkedImage(int width, int height)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PrepForNewChunkedImage);
		writer.Write(width);
		writer.Write(height);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPrepareForNewChunkedImage(SOLBEZOBufferReader buffer)
	{
		int width	= buffer.ReadInt32();
		int height	= buffer.ReadInt32();
		base.SOLBEZOCallPrepareForNewChunkedImage(width, height);
	}

	/// <summary>
	/// Sends the raw 64-bit value. This layer does not interpret it.
	/// </summary>
	public override void SOLBEZOCallSendImageTimeTaken(long timeTakenBinary)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendImageTimeTaken);
		writer.Write(timeTakenBinary);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSendImageTimeTaken(SOLBEZOBufferReader buffer)
	{
		long timeTakenBinary = buffer.ReadInt64();
		base.SOLBEZOCallSendImageTimeTaken(timeTakenBinary);
	}

	/// <summary>
	/// Same layout as the player photo chunk: position, length, UInt16 byte count, bytes.
	/// </summary>
	public override void SOLBEZOCallSendImageChunk(int position, int length, byte[] chunk)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendChunk);
		writer.Write(position);
		writer.Write(length);
		// A 300-byte chunk goes out with count 300. The count shares the photo chunk's
		// short/UInt16 pairing and its limit.
		writer.Write((short)chunk.Length);

		for (int idx = 0; idx < chunk.Length; idx++)
			writer.Write(chunk[idx]);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Reads the three header fields in order before the bytes, as the writer laid them out.
	/// </summary>
	public void CmdSOLBEZOCallSendImageChunk(SOLBEZOBufferReader buffer)
	{
		int position		= buffer.ReadInt32();
		int length			= buffer.ReadInt32();

		int chunkSize		= buffer.ReadUInt16();
		byte[] chunk		= new byte[chunkSize];
		for (int idx = 0; idx < chunkSize; idx++)
			chunk[idx] = buffer.ReadByte();

		base.SOLBEZOCallSendImageChunk(position, length, chunk);
	}

	/// <summary>
	/// Same layout and the same 65535-byte count limit as the other chunk calls. Only the id
	/// differs.
	/// </summary>
	public override void SOLBEZOCallSendSmallImageChunk(int position, int length, byte[] chunk)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SendSmallChunk);
		writer.Write(position);
		writer.Write(length);
		writer.Write((short)chunk.Length);

		for (int idx = 0; idx < chunk.Length; idx++)
			writer.Write(chunk[idx]);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Decoded the same way as the other chunk calls.
	/// </summary>
	public void CmdSOLBEZOCallSendSmallImageChunk(SOLBEZOBufferReader buffer)
	{
		int position		= buffer.ReadInt32();
		int length			= buffer.ReadInt32();

		int chunkSize		= buffer.ReadUInt16();
		byte[] chunk		= new byte[chunkSize];
		for (int idx = 0; idx < chunkSize; idx++)
			chunk[idx] = buffer.ReadByte();

		base.SOLBEZOCallSendSmallImageChunk(position, length, chunk);
	}

	/// <summary>
	/// The mode as Int32, then the isActive flag, under the ConfirmNewPlayerSetup id.
	/// </summary>
	public override void SOLBEZOCallConfirmNewPlayer(GameMode gameMode, bool isActive)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ConfirmNewPlayerSetup);
		writer.Write((int)gameMode);
		writer.Write(isActive);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallConfirmNewPlayer(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode	= (GameMode)buffer.ReadInt32();
		bool isActive		= buffer.ReadBoolean();

		base.SOLBEZOCallConfirmNewPlayer(gameMode, isActive);
	}

	/// <summary>
	/// setActive is the only field. The ConfirmRetakePhotoSetup id maps to
	/// CmdSOLBEZOCallSaveRetakenPhoto.
	/// </summary>
	public override void SOLBEZOCallSaveRetakenPhoto(bool setActive)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ConfirmRetakePhotoSetup);
		writer.Write(setActive);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSaveRetakenPhoto(SOLBEZOBufferReader buffer)
	{
		bool setActive = buffer.ReadBoolean();
		base.SOLBEZOCallSaveRetakenPhoto(setActive);
	}

	/// <summary>
	/// The mode as Int32, then the reset flag.
	/// </summary>
	public override void SOLBEZOCallClearAllPlayers(GameMode gameMode, bool manualResetWhileConnected)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ClearAllPlayers);
		writer.Write((int)gameMode);
		writer.Write(manualResetWhileConnected);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallClearAllPlayers(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode				= (GameMode)buffer.ReadInt32();
		bool manualResetWhileConnected	= buffer.ReadBoolean();

		base.SOLBEZOCallClearAllPlayers(gameMode, manualResetWhileConnected);
	}

	/// <summary>
	/// ClearTempPlayerData is a bare id.
	/// </summary>
	public override void SOLBEZOCallClearTempPlayerData()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ClearTempPlayerData);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallClearTempPlayerData(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallClearTempPlayerData();
	}

	/// <summary>
	/// SerializeActivePlayer carries just the mode as Int32.
	/// </summary>
	public override void SOLBEZOCallSerializeActivePlayer(GameMode gameMode)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SerializeActivePlayer);
		writer.Write((int)gameMode);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSerializeActivePlayer(SOLBEZOBufferReader buffer)
	{
		GameMode gameMode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallSerializeActivePlayer(gameMode);
	}

	/// <summary>
	/// Two Int32 values, then the float duration.
	/// </summary>
	public override void SOLBEZOCallIncrementStickerRewardProgressBar(int roundScore, int tierScore, float incrementTime)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.IncrementStkrProgBar);
		writer.Write(roundScore);
		writer.Write(tierScore);
		writer.Write(incrementTime);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallIncrementStickerRewardProgressBar(SOLBEZOBufferReader buffer)
	{
		int roundScore		= buffer.ReadInt32();
		int tierScore		= buffer.ReadInt32();
		float incrementTime	= buffer.ReadSingle();

		base.SOLBEZOCallIncrementStickerRewardProgressBar(roundScore, tierScore, incrementTime);
	}

	/// <summary>
	/// The ProgBarRewardComplete id maps to CmdSOLBEZOCallPlayProgressBarRewardAnimation, and no
	/// payload follows it.
	/// </summary>
	public override void SOLBEZOCallPlayProgressBarRewardAnimation()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ProgBarRewardComplete);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPlayProgressBarRewardAnimation(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPlayProgressBarRewardAnimation();
	}

	/// <summary>
	/// PlayGetRewardAnim is a bare id that runs base.SOLBEZOCallPlayGetRewardAnimation on the other
	/// device.
	/// </summary>
	public override void SOLBEZOCallPlayGetRewardAnimation()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PlayGetRewardAnim);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPlayGetRewardAnimation(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPlayGetRewardAnimation();
	}

	/// <summary>
	/// Layout: count, the ids as Int32 each, then rewardListID. The count has the same 65535
	/// ceiling. An empty array sends a zero count and the list id straight after it.
	/// </summary>
	public override void SOLBEZOCallRevealStickerRewards(int[] stickerIDs, int rewardListID)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.RevealStickerRewards);
		// Example: ids {7, 9} with list 2 go out as count 2, then 7, then 9, then 2.
		writer.Write((short)stickerIDs.Length);

		for (int i = 0; i < stickerIDs.Length; ++i)
		{
			writer.Write(stickerIDs[i]);
		}
		
		writer.Write(rewardListID);

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// rewardListID is read only after every sticker id, because it sits after the array on the
	/// wire.
	/// </summary>
	public void CmdSOLBEZOCallRevealStickerRewards(SOLBEZOBufferReader buffer)
	{
		int arrayLength = buffer.ReadUInt16();
		int[] stickerIDs = new int[arrayLength];

		for (int i = 0; i < arrayLength; ++i)
		{
			stickerIDs[i] = buffer.ReadInt32();
		}

		int rewardListID = buffer.ReadInt32();

		base.SOLBEZOCallRevealStickerRewards(stickerIDs, rewardListID);
	}

	/// <summary>
	/// Three Int32 values in a fixed order: button index, sticker id, tier index.
	/// </summary>
	public override void SOLBEZOCallRewardSelected(int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.RewardSelected);
		writer.Write(selectedButtonIndex);
		writer.Write(selectedStickerID);
		writer.Write(newRewardTierIndex);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallRewardSelected(SOLBEZOBufferReader buffer)
	{
		int selectedButtonIndex	= buffer.ReadInt32();
		int selectedStickerID	= buffer.ReadInt32();
		int newRewardTierIndex	= buffer.ReadInt32();

		base.SOLBEZOCallRewardSelected(selectedButtonIndex, selectedStickerID, newRewardTierIndex);
	}


	/// <summary>
	/// Settings toggles use the same pattern. The receiver applies the value through base, so it is
	/// not sent back.
	/// </summary>
	public override void SetMusicEnabled(bool value)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetMusicEnabled);
		writer.Write(value);

		SendNetworkCall(writer, true);
	}

	public void CmdSetMusicEnabled(SOLBEZOBufferReader buffer)
	{
		bool musicEnabled = buffer.ReadBoolean();
		base.SetMusicEnabled(musicEnabled);
	}

	public override void SetSfxEnabled(bool value)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetSfxEnabled);
		writer.Write(value);

		SendNetworkCall(writer, true);
	}

	public void CmdSetSfxEnabled(SOLBEZOBufferReader buffer)
	{
		bool sfxEnabled = buffer.ReadBoolean();
		base.SetSfxEnabled(sfxEnabled);
	}

	/// <summary>
	/// The id is named SetGiphEnabled, while the override and its handler use the longer spelling
	/// in their names.
	/// </summary>
	public override void SetGiphyEnabled(bool value)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGiphEnabled);
		writer.Write(value);

		SendNetworkCall(writer, true);
	}

	public void CmdSetGiphyEnabled(SOLBEZOBufferReader buffer)
	{
		bool giphyEnabled = buffer.ReadBoolean();
		base.SetGiphyEnabled(giphyEnabled);
	}

	/// <summary>
	/// The PushPopChooseMode id maps to a handler that only pushes the choose-mode popup.
	/// </summary>
	public override void SOLBEZOCallPushGameStateChooseModePopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushPopChooseMode);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStateChooseModePopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStateChooseModePopup();
	}

	/// <summary>
	/// ResetMode carries nothing but the id.
	/// </summary>
	public override void SOLBEZOCallResetMode()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ResetMode);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallResetMode(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallResetMode();
	}

	/// <summary>
	/// Both team ids go as Int32, A before B. Swapping the order on one side would swap the teams.
	/// </summary>
	public override void SOLBEZOCallSetGameStateTyperTeamSetup(TeamId teamIdA, TeamId teamIdB)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateTyperTeam);
		writer.Write((int)teamIdA);
		writer.Write((int)teamIdB);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateTyperTeamSetup(SOLBEZOBufferReader buffer)
	{
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallSetGameStateTyperTeamSetup(teamIdA, teamIdB);
	}

	/// <summary>
	/// Guesser team setup uses the same A-then-B Int32 layout as the typer team setup, under its
	/// own id.
	/// </summary>
	public override void SOLBEZOCallSetGameStateGuesserTeamSetup(TeamId teamIdA, TeamId teamIdB)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateGuesserTeam);
		writer.Write((int)teamIdA);
		writer.Write((int)teamIdB);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateGuesserTeamSetup(SOLBEZOBufferReader buffer)
	{
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallSetGameStateGuesserTeamSetup(teamIdA, teamIdB);
	}

	/// <summary>
	/// The flag comes first, then the team id.
	/// </summary>
	public override void SOLBEZOCallChangeTeamChoice(bool isTeamA, TeamId teamId)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ChangeTeamChoice);
		writer.Write(isTeamA);
		writer.Write((int)teamId);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallChangeTeamChoice(SOLBEZOBufferReader buffer)
	{
		bool isTeamA	= buffer.ReadBoolean();
		TeamId teamId	= (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallChangeTeamChoice(isTeamA, teamId);
	}

	/// <summary>
	/// SetTeams uses the same A-then-B layout again. Team order on the wire decides which team the
	/// receiver treats as A.
	/// </summary>
	public override void SOLBEZOCallSetTeams(TeamId teamIdA, TeamId teamIdB)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetTeams);
		writer.Write((int)teamIdA);
		writer.Write((int)teamIdB);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetTeams(SOLBEZOBufferReader buffer)
	{
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallSetTeams(teamIdA, teamIdB);
	}

	/// <summary>
	/// DoWheelSequence is a bare id.
	/// </summary>
	public override void SOLBEZOCallDoWheelSequence()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.DoWheelSequence);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallDoWheelSequence(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallDoWheelSequence();
	}

	/// <summary>
	/// ConfirmTeam carries both team ids, A then B, the same as SetTeams.
	/// </summary>
	public override void SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(TeamId teamIdA, TeamId teamIdB)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ConfirmTeam);
		writer.Write((int)teamIdA);
		writer.Write((int)teamIdB);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallConfirmTeamOrderAndSetToNextScreen(SOLBEZOBufferReader buffer)
	{
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(teamIdA, teamIdB);
	}


	/// <summary>
	/// A single TeamId as Int32, cast back on arrival without a range check.
	/// </summary>
	public override void SOLBEZOCallSetGameStatePassPhone(TeamId teamId)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStatePassPhone);
		writer.Write((int)teamId);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePassPhone(SOLBEZOBufferReader buffer)
	{
		TeamId teamId = (TeamId)buffer.ReadInt32();
		base.SOLBEZOCallSetGameStatePassPhone(teamId);
	}

	/// <summary>
	/// score is one Int32 after the SetTeamRoundScore id.
	/// </summary>
	public override void SOLBEZOCallSetCurrentTeamRoundScore(int score)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetTeamRoundScore);
		writer.Write(score);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCurrentTeamRoundScore(SOLBEZOBufferReader buffer)
	{
		int score = buffer.ReadInt32();
		base.SOLBEZOCallSetCurrentTeamRoundScore(score);
	}

	/// <summary>
	/// TeamIndex goes as Int32 and is cast back without a range check.
	/// </summary>
	public override void SOLBEZOCallSetCurrenTeamIndex(TeamIndex teamIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetCurrentTeamIndex);
		writer.Write((int)teamIndex);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCurrenTeamIndex(SOLBEZOBufferReader buffer)
	{
		TeamIndex teamIndex	= (TeamIndex)buffer.ReadInt32();
		base.SOLBEZOCallSetCurrenTeamIndex(teamIndex);
	}

	/// <summary>
	/// roundIndex is one Int32 and reaches base unchanged.
	/// </summary>
	public override void SOLBEZOCallSetCurrentRoundIndex(int roundIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetRoundIndex);
		writer.Write(roundIndex);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCurrentRoundIndex(SOLBEZOBufferReader buffer)
	{
		int roundIndex	= buffer.ReadInt32();
		base.SOLBEZOCallSetCurrentRoundIndex(roundIndex);
	}

	/// <summary>
	/// Uses the SetPackChooser id. TeamIndex goes as Int32 and is cast back unchecked, the same as
	/// in SetCurrenTeamIndex.
	/// </summary>
	public override void SOLBEZOCallSetWhoseTurnToChoosePack(TeamIndex teamIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetPackChooser);
		writer.Write((int)teamIndex);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetWhoseTurnToChoosePack(SOLBEZOBufferReader buffer)
	{
		TeamIndex teamIndex	= (TeamIndex)buffer.ReadInt32();
		base.SOLBEZOCallSetWhoseTurnToChoosePack(teamIndex);
	}

	/// <summary>
	/// The score data is encoded entirely by SOLBEZOSerializationMethods.
	/// </summary>
	public override void SOLBEZOCallSetMatchScores(CompetitiveModeScoreData matchScores)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetMatchScores);
		SOLBEZOSerializationMethods.Write(writer, matchScores);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetMatchScores(SOLBEZOBufferReader buffer)
	{
		CompetitiveModeScoreData matchScores = SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData(buffer);
		base.SOLBEZOCallSetMatchScores(matchScores);
	}

	/// <summary>
	/// ResetCMData is a bare id that maps to CmdSOLBEZOCallResetCompetitiveModeData.
	/// </summary>
	public override void SOLBEZOCallResetCompetitiveModeData()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ResetCMData);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallResetCompetitiveModeData(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallResetCompetitiveModeData();
	}

	/// <summary>
	/// Round over and play again, below, are both bare ids.
	/// </summary>
	public override void SOLBEZOCallSetGameStateRoundOver()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateRoundOver);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateRoundOver(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateRoundOver();
	}

	public override void SOLBEZOCallSetGameStatePlayAgain()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStatePlayAgain);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePlayAgain(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStatePlayAgain();
	}

	/// <summary>
	/// The mode goes as Int32 and is cast back to GameMode without a range check.
	/// </summary>
	public override void SOLBEZOCallSetCurrentMode(GameMode mode)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetCurrentMode);
		writer.Write((int)mode);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCurrentMode(SOLBEZOBufferReader buffer)
	{
		GameMode mode = (GameMode)buffer.ReadInt32();
		base.SOLBEZOCallSetCurrentMode(mode);
	}

	/// <summary>
	/// SetGameStateWatch is a bare id.
	/// </summary>
	public override void SOLBEZOCallSetGameStateWatchOtherScreen()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateWatch);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateWatchOtherScreen(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStateWatchOtherScreen();
	}

	/// <summary>
	/// Mode splash carries the mode as Int32, the same as SetCurrentMode, under its own id.
	/// </summary>
	public override void SOLBEZOCallSetGameStateModeSplash(GameMode mode)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStateModeSplash);
		writer.Write((int)mode);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStateModeSplash(SOLBEZOBufferReader buffer)
	{
		GameMode mode = (GameMode)buffer.ReadInt32();
		base.SOLBEZOCallSetGameStateModeSplash(mode);
	}

	/// <summary>
	/// DoRecon is a bare id that maps to CmdSOLBEZOCallDoReconstructionCompetitiveMode.
	/// </summary>
	public override void SOLBEZOCallDoReconstructionCompetitiveMode()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.DoRecon);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallDoReconstructionCompetitiveMode(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallDoReconstructionCompetitiveMode();
	}

	/// <summary>
	/// The screen enum goes as Int32 under the SetCMScreen id.
	/// </summary>
	public override void SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen screen)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetCMScreen);
		writer.Write((int)screen);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(SOLBEZOBufferReader buffer)
	{
		CompetitiveModeScreen screen = (CompetitiveModeScreen)buffer.ReadInt32();
		base.SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(screen);
	}

	/// <summary>
	/// The casual screen enum also goes as Int32, under the SetCasScreen id.
	/// </summary>
	public override void SOLBEZOCallSetCasualModeReconstructionScreen(CasualModeReconstructionScreen screen)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetCasScreen);
		writer.Write((int)screen);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetCasualModeReconstructionScreen(SOLBEZOBufferReader buffer)
	{
		CasualModeReconstructionScreen screen = (CasualModeReconstructionScreen)buffer.ReadInt32();
		base.SOLBEZOCallSetCasualModeReconstructionScreen(screen);
	}

	/// <summary>
	/// The score struct comes first, followed by three Int32 fields: round index, team index and
	/// screen.
	/// </summary>
	public override void SOLBEZOCallSetRoundEndData(CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetRoundEnd);
		SOLBEZOSerializationMethods.Write(writer, matchScores);
		// These three Int32 fields only line up if ReadCompetitiveModeScoreData leaves the reader
		// just past the struct.
		writer.Write(currentRoundIndex);
		writer.Write((int)whoseTurnToChoosePack);
		writer.Write((int)nextScreen);
		
		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// Reads the struct, then the three Int32 values, in the order they were written.
	/// </summary>
	public void CmdSOLBEZOCallSetRoundEndData(SOLBEZOBufferReader buffer)
	{
		CompetitiveModeScoreData matchScores	= SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData(buffer);
		int currentRoundIndex					= buffer.ReadInt32();
		TeamIndex whoseTurnToChoosePack			= (TeamIndex)buffer.ReadInt32();
		CompetitiveModeScreen nextScreen		= (CompetitiveModeScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetRoundEndData(matchScores, currentRoundIndex, whoseTurnToChoosePack, nextScreen);
	}

	/// <summary>
	/// The score struct, then the next screen as Int32.
	/// </summary>
	public override void SOLBEZOCallSetGameOverData(CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameOver);
		SOLBEZOSerializationMethods.Write(writer, matchScores);
		writer.Write((int)nextScreen);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameOverData(SOLBEZOBufferReader buffer)
	{
		CompetitiveModeScoreData matchScores	= SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData(buffer);
		CompetitiveModeScreen nextScreen		= (CompetitiveModeScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetGameOverData(matchScores, nextScreen);
	}

	/// <summary>
	/// SetGameStatePassPurchase and PassPurchaseActivateTyper below are both bare ids.
	/// </summary>
	public override void SOLBEZOCallSetGameStatePassPurchaseSuccessful()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetGameStatePassPurchase);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetGameStatePassPurchaseSuccessful(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetGameStatePassPurchaseSuccessful();
	}

	public override void SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PassPurchaseActivateTyper);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput();
	}

	/// <summary>
	/// The pass type as Int32, then the 64-bit value, sent as is.
	/// </summary>
	public override void SOLBEZOCallSyncPassInfo(PassType passType, long purchaseDateBinary)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncPassInfo);
		writer.Write((int)passType);
		writer.Write(purchaseDateBinary);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSyncPassInfo(SOLBEZOBufferReader buffer)
	{
		PassType passType		 = (PassType)buffer.ReadInt32();
		long purchaseDateBinary	 = buffer.ReadInt64();

		base.SOLBEZOCallSyncPassInfo(passType, purchaseDateBinary);
	}

	/// <summary>
	/// The SyncWinBanner id carries the single showWeltafenBanner boolean.
	/// </summary>
	public override void SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(bool showWeltafenBanner)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncWinBanner);
		writer.Write(showWeltafenBanner);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSyncWeltafenBannerEnabledOnTyper(SOLBEZOBufferReader buffer)
	{
		bool showWeltafenBanner = buffer.ReadBoolean();

		base.SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(showWeltafenBanner);
	}

	/// <summary>
	/// SetShowPackUnlocked is a bare id.
	/// </summary>
	public override void SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetShowPackUnlocked);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen();
	}

	/// <summary>
	/// launcherIndex is one Int32 after the TriggerEmojiLauncher id.
	/// </summary>
	public override void SOLBEZOCallTriggerEmojiLauncher(int launcherIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TriggerEmojiLauncher);
		writer.Write(launcherIndex);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTriggerEmojiLauncher(SOLBEZOBufferReader buffer)
	{
		int launcherIndex = buffer.ReadInt32();
		base.SOLBEZOCallTriggerEmojiLauncher(launcherIndex);
	}

	/// <summary>
	/// Vector2 is written by the writer's own overload but read through SOLBEZOSerializationMethods.
	/// Both sides must agree on its byte layout, and it sits between two Int32 fields.
	/// </summary>
	public override void SOLBEZOCallSpawnBalloon(int balloonFillerIndex, Vector2 balloonPos, int balloonSpriteIndex, int secretEmojiSpriteIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SpawnBalloon);
		writer.Write(balloonFillerIndex);
		writer.Write(balloonPos);
		writer.Write(balloonSpriteIndex);
		writer.Write(secretEmojiSpriteIndex);
		
		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// The position is read second, matching its place in the write order.
	/// </summary>
	public void CmdSOLBEZOCallSpawnBalloon(SOLBEZOBufferReader buffer)
	{
		int balloonFillerIndex			= buffer.ReadInt32();
		Vector2 balloonPos				= SOLBEZOSerializationMethods.ReadUnityEngineVector2(buffer);
		int balloonSpriteIndex			= buffer.ReadInt32();
		int secretEmojiSpriteIndex		= buffer.ReadInt32();
		base.SOLBEZOCallSpawnBalloon(balloonFillerIndex, balloonPos, balloonSpriteIndex, secretEmojiSpriteIndex);
	}

	/// <summary>
	/// balloonFillerIndex, then balloonIndex, both Int32. A swap would decode silently and point at
	/// the wrong balloon.
	/// </summary>
	public override void SOLBEZOCallTapBalloon(int balloonFillerIndex, int balloonIndex)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.TapBalloon);
		writer.Write(balloonFillerIndex);
		writer.Write(balloonIndex);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallTapBalloon(SOLBEZOBufferReader buffer)
	{
		int balloonFillerIndex			= buffer.ReadInt32();
		int balloonIndex				= buffer.ReadInt32();
		base.SOLBEZOCallTapBalloon(balloonFillerIndex, balloonIndex);
	}

	/// <summary>
	/// The unlocked pack popup and the pass expiration popup below each have separate push and pop
	/// ids with no payload.
	/// </summary>
	public override void SOLBEZOCallPushGameStateUnlockedPackSelect()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushGameStateUnlockedPack);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStateUnlockedPackSelect(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStateUnlockedPackSelect();
	}

	public override void SOLBEZOCallPopGameStateUnlockedPackSelect()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PopGameStateUnlockedPack);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPopGameStateUnlockedPackSelect(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPopGameStateUnlockedPackSelect();
	}

	public override void SOLBEZOCallPushGameStatePassExpirationPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PushGameStatePassExpiration);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPushGameStatePassExpirationPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPushGameStatePassExpirationPopup();
	}

	public override void SOLBEZOCallPopGameStatePassExpirationPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PopGameStatePassExpiration);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPopGameStatePassExpirationPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallPopGameStatePassExpirationPopup();
	}

	/// <summary>
	/// OpenLinkToPage is a bare id. The other device runs base.SOLBEZOCallOpenLinkToAppStorePage.
	/// </summary>
	public override void SOLBEZOCallOpenLinkToAppStorePage()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.OpenLinkToPage);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallOpenLinkToAppStorePage(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallOpenLinkToAppStorePage();
	}

	/// <summary>
	/// isStoreAvailable is the only field and is read back with ReadBoolean.
	/// </summary>
	public override void SOLBEZOCallSetupPassPurchaseStore(bool isStoreAvailable)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetupPurchaseStore);
		writer.Write(isStoreAvailable);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetupPassPurchaseStore(SOLBEZOBufferReader buffer)
	{
		bool isStoreAvailable = buffer.ReadBoolean();
		base.SOLBEZOCallSetupPassPurchaseStore(isStoreAvailable);
	}

	/// <summary>
	/// Three strings in a fixed order. Swapping them on one side would put the text on the wrong
	/// buttons.
	/// </summary>
	public override void SOLBEZOCallSetPassPurchaseButtonsText(string threeDayText, string thirtyDayText, string lifetimeText)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SetPurchaseButtonsText);
		writer.Write(threeDayText);
		writer.Write(thirtyDayText);
		writer.Write(lifetimeText);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallSetPassPurchaseButtonsText(SOLBEZOBufferReader buffer)
	{
		string threeDayText		= buffer.ReadString();
		string thirtyDayText	= buffer.ReadString();
		string lifetimeText		= buffer.ReadString();

		base.SOLBEZOCallSetPassPurchaseButtonsText(threeDayText, thirtyDayText, lifetimeText);
	}

	/// <summary>
	/// HidePurchaseButtonsText is a bare id, unlike the set call above, which carries three
	/// strings.
	/// </summary>
	public override void SOLBEZOCallHidePassPurchaseButtonsText()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.HidePurchaseButtonsText);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallHidePassPurchaseButtonsText(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallHidePassPurchaseButtonsText();
	}

	/// <summary>
	/// The popup data is encoded by SOLBEZOSerializationMethods. Three calls share this format, so a
	/// change to it affects all of them.
	/// </summary>
	public override void SOLBEZOCallShowVersusChallengeAcceptedPopup(VsGuesserPopupData popupData)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ShowVersusAcceptedPopup);
		SOLBEZOSerializationMethods.Write(writer, popupData);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowVersusChallengeAcceptedPopup(SOLBEZOBufferReader buffer)
	{
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData(buffer);
		base.SOLBEZOCallShowVersusChallengeAcceptedPopup(popupData);
	}

	/// <summary>
	/// The hide calls for the accepted and won popups carry no data, unlike the show calls, which
	/// send the popup struct.
	/// </summary>
	public override void SOLBEZOCallHideVersusChallengeAcceptedPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.HideVersusAcceptedPopup);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallHideVersusChallengeAcceptedPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallHideVersusChallengeAcceptedPopup();
	}

	public override void SOLBEZOCallShowVersusChallengeWonPopup(VsGuesserPopupData popupData)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.ShowVersusWonPopup);
		SOLBEZOSerializationMethods.Write(writer, popupData);

		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallShowVersusChallengeWonPopup(SOLBEZOBufferReader buffer)
	{
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData(buffer);
		base.SOLBEZOCallShowVersusChallengeWonPopup(popupData);
	}

	public override void SOLBEZOCallHideVersusChallengeWonPopup()
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.HideVersusWonPopup);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallHideVersusChallengeWonPopup(SOLBEZOBufferReader buffer)
	{
		base.SOLBEZOCallHideVersusChallengeWonPopup();
	}

	/// <summary>
	/// Sends the same popup struct as the two show calls, under the PrecacheVersusPrizes id.
	/// </summary>
	public override void SOLBEZOCallPrecacheVersusPrizeImages(VsGuesserPopupData popupData)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.PrecacheVersusPrizes);
		SOLBEZOSerializationMethods.Write(writer, popupData);
		
		SendNetworkCall(writer, true);
	}

	public void CmdSOLBEZOCallPrecacheVersusPrizeImages(SOLBEZOBufferReader buffer)
	{
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData(buffer);
		base.SOLBEZOCallPrecacheVersusPrizeImages(popupData);
	}

	/// <summary>
	/// Same count-prefixed Int32 array layout as the sticker rewards, with no trailing field. A
	/// null array throws before sending.
	/// </summary>
	public override void SOLBEZOCallSyncPackUnlocks(int[] unlockedPackIds)
	{
		SOLBEZOBufferWriter writer = new SOLBEZOBufferWriter();
		writer.Write((short)NetworkCallIDs.SyncPackUnlocks);
		writer.Write((short)unlockedPackIds.Length);

		for (int i = 0; i < unlockedPackIds.Length; ++i)
		{
			writer.Write(unlockedPackIds[i]);
		}

		SendNetworkCall(writer, true);
	}

	/// <summary>
	/// The count is read as UInt16, so 0 to 65535 ids. Zero gives an empty array.
	/// </summary>
	public void CmdSOLBEZOCallSyncPackUnlocks(SOLBEZOBufferReader buffer)
	{
		int arrayLength = buffer.ReadUInt16();
		int[] unlockedPackIds = new int[arrayLength];

		for (int i = 0; i < arrayLength; ++i)
		{
			unlockedPackIds[i] = buffer.ReadInt32();
		}

		base.SOLBEZOCallSyncPackUnlocks(unlockedPackIds);
	}
}
