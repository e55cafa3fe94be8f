/*
 * Relays game actions between two paired phones. Each public override here does not run its action
 * locally: it writes a short id and the action's arguments into a new buffer and sends them to one
 * fixed peer. On the other phone, the matching Cmd method reads the same fields back in the same
 * order and calls the base-class action there. Awake fills _functionTable with id-to-Cmd entries,
 * records the target peer id and subscribes HandleNetworkCall to the peer manager's OnNetworkCall
 * event. Each incoming call arrives as an id plus a reader and is queued as a closure; Update runs
 * the queue in arrival order, and OnDestroy unsubscribes and drops anything left. For each id, the
 * sender's write order and the receiver's read order together form the wire format and must change
 * together.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The instance holds the dispatch table, the target peer id and two message lists. Only Awake,
/// HandleNetworkCall, Update and OnDestroy fill or drain them; the overrides and Cmd methods only
/// read the peer id, through SendNetworkCall.
/// </summary>
public class SOLBEZONetworkLayerMultiPeer : SOLBEZONetworkLayer {
	/// <summary>
	/// Set once Awake has built the table and subscribed. Nothing in this class resets it, so every
	/// later Awake skips setup and only runs base.Awake.
	/// </summary>
	protected bool _initialized;
	/// <summary>
	/// Destination for every send, read from the connected-device option inside Awake. It stays
	/// null until that first Awake, so a send made earlier passes a null peer id to
	/// SendRawDataCall.
	/// </summary>
	protected string _targetDevicePeerId;
	/// <summary>
	/// Maps each wire id to the Cmd method that decodes it. After Awake it holds ids 0 to 147 with
	/// no gaps; any other id is logged and dropped by HandleNetworkCall.
	/// </summary>
	protected Dictionary<short, Action<SOLBEZOBufferReader>> _functionTable = new Dictionary<short, Action<SOLBEZOBufferReader>>();
	/// <summary>
	/// Closures added by HandleNetworkCall that wait for the next Update. Update moves all of them
	/// out at the start of the frame, so this list only grows between frames or while handlers run.
	/// </summary>
	protected List<Action> _queuedMessages = new List<Action>();
	/// <summary>
	/// Closures being run in the current Update. If a handler throws, the entries after it stay
	/// here; the next Update appends new messages behind them, so the leftovers still run first and
	/// arrival order holds.
	/// </summary>
	protected List<Action> _messagesToExecuteThisFrame = new List<Action>();

	/// <summary>
	/// The constructor only chains to the base; the table, peer id and event subscription are all
	/// set up in Awake.
	/// </summary>
	public SOLBEZONetworkLayerMultiPeer() : base() {
	}

	/// <summary>
	/// Runs whenever the peer manager reports an incoming call. The handler is not run here: it is
	/// queued and runs in the next Update, so game code is only touched from the frame loop.
	/// </summary>
	protected void HandleNetworkCall( short functionId, SOLBEZOBufferReader reader ) {
		// An id with no table entry is logged and the message is dropped. Nothing reads the rest
		// of the payload in that case.
		if( _functionTable.ContainsKey( functionId ) ) {
			// The indexer cannot throw KeyNotFoundException here, because ContainsKey has just
			// matched this id.
			Action<SOLBEZOBufferReader> f = _functionTable[functionId];

			// Every entry added in Awake is a method group and so is never null; this check turns
			// any null entry into a log line here rather than an exception later inside the Update
			// loop.
			if( f != null ) {
				// The lambda captures this reader, and the handler reads from it a frame later.
				// The reader must still hold its bytes until then.
				_queuedMessages.Add( () => {
					// This runs the Cmd method for the id. It reads the payload fields from the
					// reader in write order, then calls the base action with them on this phone.
					f( reader );
				} );
			} else {
				// The id is logged so the bad table entry can be found. The payload is dropped and
				// nothing is queued for it.
				Debug.LogError( "accessed null delegate for functionId " + functionId );
			}
		} else {
			// Reached when the peer sends an id that this table does not register, for example any
			// value above 147 or below 0. Nothing is queued for it.
			Debug.LogError( "Could not find function with Id " + functionId );
		}
	}

	/// <summary>
	/// Every caller in this class passes reliable = true, so all game actions use the reliable
	/// channel.
	/// </summary>
	protected void SendNetworkCall( SOLBEZOBufferWriter buffer, bool reliable ) {
		// The destination is the peer id captured once in Awake. Each call goes to that one paired
		// device, never to all peers.
		SOLBEZOMultiPeerManager.Singleton().SendRawDataCall( _targetDevicePeerId, buffer, reliable );
	}

	/// <summary>
	/// Unsubscribing stops the peer manager from calling into a destroyed component. The null check
	/// covers a manager that is already gone during teardown.
	/// </summary>
	protected void OnDestroy() {
		if( SOLBEZOMultiPeerManager.Singleton() != null ) {
			// Removing a handler that was never added does nothing for a C# event, so this line
			// also holds when Awake never subscribed.
			SOLBEZOMultiPeerManager.Singleton().OnNetworkCall -= HandleNetworkCall;
		}

		// Messages still waiting are discarded rather than run against a destroyed object.
		_messagesToExecuteThisFrame.Clear();
		_queuedMessages.Clear();
	}

	/// <summary>
	/// This is the only place in the class that invokes queued handlers, and it runs them in the
	/// order HandleNetworkCall received them.
	/// </summary>
	protected void Update() {
		// swap lists so we can add more messages to the queue while we handle this frame's messages
		// decouples the queuing from executing which fixes InvalidOperationexceptions when we're connecting to a player
		// because the player might get added while we are iterating through this list
		_messagesToExecuteThisFrame.AddRange( _queuedMessages );
		_queuedMessages.Clear();

		// A handler run here can queue new messages, because it may call back into this layer.
		// Those go into _queuedMessages and run next frame, not in this loop.
		int i = 0;
		// i is declared outside the try so the finally block can see how far the loop got.
		// Example: with five messages where the third (i = 2) throws, RemoveRange drops three
		// entries and leaves two for the next Update. If none throws, i ends at 5 and Math.Min
		// caps the removal at 5.
		try {
			for( ; i < _messagesToExecuteThisFrame.Count; ++i ) {
				// An exception from a handler leaves the loop. Once the finally block has trimmed
				// the list, it still propagates out of Update, because nothing here catches it.
				_messagesToExecuteThisFrame[i].Invoke();
			}
		} finally {
			// Messages that ran, and the one that threw, are removed so they never run twice. If a
			// handler throws, the messages after it stay in the list and run on the next Update.
			_messagesToExecuteThisFrame.RemoveRange( 0, Math.Min( i + 1, _messagesToExecuteThisFrame.Count ) );
		}
	}

	/// <summary>
	/// The _initialized guard matters because Dictionary.Add throws on a duplicate key. A second
	/// Awake would otherwise fail here and subscribe HandleNetworkCall twice.
	/// </summary>
	protected override void Awake() {
		if( !_initialized ) {
			// These ids form the wire protocol. Each one must equal the (short) value that the
			// matching sender writes first, and both phones must use the same table. Renumbering
			// an entry breaks play against a build that still uses the old numbers.
			_functionTable.Add( 0, CmdSOLBEZOCallSendAppVersion );
			// Ids 1 to 4 each carry a NetworkedAction written as Int32 right after the id; id 2
			// adds one bool after it.
			_functionTable.Add( 1, CmdSOLBEZOCallDeterminePermission );
			_functionTable.Add( 2, CmdSOLBEZOCallReceivePermissionFromOtherDevice );
			_functionTable.Add( 3, CmdSOLBEZOCallSendReceiptOfAction );
			_functionTable.Add( 4, CmdSOLBEZOCallActionReceivedByOtherDevice );
			_functionTable.Add( 5, CmdSOLBEZOCallReenableInteractivity );
			_functionTable.Add( 6, CmdSOLBEZOCallPopGameState );
			_functionTable.Add( 7, CmdSOLBEZOCallPushGameStatePauseMenuFeedback );
			_functionTable.Add( 8, CmdSOLBEZOCallPushGameStateOtherDeviceInNativePopup );
			_functionTable.Add( 9, CmdSOLBEZOCallPopGameStateOtherDeviceInNativePopup );
			_functionTable.Add( 10, CmdSOLBEZOCallPushFeedbackRequestPopup );
			_functionTable.Add( 11, CmdSOLBEZOCallCloseFeedbackRequestPopup );
			_functionTable.Add( 12, CmdSOLBEZOCallPauseTutorialVideo );
			_functionTable.Add( 13, CmdSOLBEZOCallSendPauseTutorialVideoReceipt );
			_functionTable.Add( 14, CmdSOLBEZOCallClosePauseMenuFeedback );
			_functionTable.Add( 15, CmdSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback );
			_functionTable.Add( 16, CmdSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup );
			_functionTable.Add( 17, CmdSOLBEZOCallPushGameStateVideoPlayerPopup );
			_functionTable.Add( 18, CmdSOLBEZOCallPushPurchaseFeedbackPopup );
			_functionTable.Add( 19, CmdSOLBEZOCallSetGameStateTyperGameplay );
			_functionTable.Add( 20, CmdSOLBEZOCallSetGameStateGuesserGameplay );
			_functionTable.Add( 21, CmdSOLBEZOCallSetGameStatePackSelect );
			_functionTable.Add( 22, CmdSOLBEZOCallSetGameStateResultsScreen );
			_functionTable.Add( 23, CmdSOLBEZOCallSetGameStateStickerPlacement );
			_functionTable.Add( 24, CmdSOLBEZOCallSetGameStatePlayerSelectFeedback );
			_functionTable.Add( 25, CmdSOLBEZOCallSetAddingNewPlayer );
			_functionTable.Add( 26, CmdSOLBEZOCallSetRetakingPlayerPhoto );
			_functionTable.Add( 27, CmdSOLBEZOCallSetCurrentPlayerPhotoRetaken );
			_functionTable.Add( 28, CmdSOLBEZOCallSetActivePlayer );
			_functionTable.Add( 29, CmdSOLBEZOCallSelectPlayerTemporarily );
			_functionTable.Add( 30, CmdSOLBEZOCallSetGameStatePlayerSelect );
			_functionTable.Add( 31, CmdSOLBEZOCallSaveRoundEndData );
			_functionTable.Add( 32, CmdSOLBEZOCallGameplayFinished );
			_functionTable.Add( 33, CmdSOLBEZOCallSendPackSelectAction );
			_functionTable.Add( 34, CmdSOLBEZOCallBouncePackInfoPopup );
			_functionTable.Add( 35, CmdSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState );
			_functionTable.Add( 36, CmdSOLBEZOCallPlayerSelectOtherScreenTransitionComplete );
			_functionTable.Add( 37, CmdSOLBEZOCallTransitionToPlayerMenu );
			_functionTable.Add( 38, CmdSOLBEZOCallTransitionToConfirmPlayer );
			_functionTable.Add( 39, CmdSOLBEZOCallTransitionToRetakePhoto );
			_functionTable.Add( 40, CmdSOLBEZOCallTransitionToNewPhoto );
			_functionTable.Add( 41, CmdSOLBEZOCallTransitionToConfirmPhoto );
			_functionTable.Add( 42, CmdSOLBEZOCallEndRound );
			_functionTable.Add( 43, CmdSOLBEZOCallSendGuesserRoundFinishedAnalyticsData );
			_functionTable.Add( 44, CmdSOLBEZOCallSetActiveTriviaCache );
			// Id 45 links PlayPackSelectedSound to CmdPlayPackSelectedSound. Neither name has the
			// SOLBEZOCall prefix the others use; only this table entry and the sender's leading
			// short tie the two together.
			_functionTable.Add( 45, CmdPlayPackSelectedSound );
			_functionTable.Add( 46, CmdSOLBEZOCallPullTriviaPackEntry );
			_functionTable.Add( 47, CmdSOLBEZOCallStartOtherDeviceRoundScore );
			_functionTable.Add( 48, CmdSOLBEZOCallShowGuesserTriviaPackEntryInfo );
			_functionTable.Add( 49, CmdSOLBEZOCallSetGameplayState );
			_functionTable.Add( 50, CmdSOLBEZOCallStateChangeReceived );
			_functionTable.Add( 51, CmdSOLBEZOCallStartEndingTransition );
			_functionTable.Add( 52, CmdSOLBEZOCallGuesserGameplayIntroEnterCountdown );
			_functionTable.Add( 53, CmdSOLBEZOCallGuesserGameplayIntroGameplayCallout );
			_functionTable.Add( 54, CmdSOLBEZOCallGuesserGameplayOutroShowScore );
			_functionTable.Add( 55, CmdSOLBEZOCallBounceGuesserGameplayIntroTimer );
			_functionTable.Add( 56, CmdSOLBEZOCallSetGuesserGameplayTimer );
			_functionTable.Add( 57, CmdSOLBEZOCallSyncGameplayTimerToGuesser );
			_functionTable.Add( 58, CmdSOLBEZOCallAcknowledgeTimerSetOverNetwork );
			_functionTable.Add( 59, CmdSOLBEZOCallShowGuesserSixtySecondsWarning );
			_functionTable.Add( 60, CmdSOLBEZOCallShowGuesserThirtySecondsWarning );
			_functionTable.Add( 61, CmdSOLBEZOCallShowGuesserTenSecondsWarning );
			_functionTable.Add( 62, CmdSOLBEZOCallSendGuesserEmoji );
			_functionTable.Add( 63, CmdSOLBEZOCallSendGuesserReconstructionEmoji );
			_functionTable.Add( 64, CmdSOLBEZOCallDestroyGuesserEmoji );
			_functionTable.Add( 65, CmdSOLBEZOCallSendFillerEmojiToGuesser );
			_functionTable.Add( 66, CmdSOLBEZOCallResolveTriviaPackEntry );
			_functionTable.Add( 67, CmdSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction );
			_functionTable.Add( 68, CmdSOLBEZOCallSyncReconstructionDeviceInfo );
			_functionTable.Add( 69, CmdSOLBEZOCallSendCasualReconstructionData );
			_functionTable.Add( 70, CmdSOLBEZOCallSendCompetitiveReconstructionData );
			_functionTable.Add( 71, CmdSOLBEZOCallSendGroupLastTimeModifiedBinary );
			_functionTable.Add( 72, CmdSOLBEZOCallSendFinalReconstructionReadyConfirmation );
			_functionTable.Add( 73, CmdSOLBEZOCallPrepToReceivePlayerData );
			_functionTable.Add( 74, CmdSOLBEZOCallSendInvidiualPlayerData );
			// Ids 75, 86 and 87 share one chunk layout: position, length, a 16-bit byte count,
			// then the bytes. The id alone decides which base method the chunk reaches.
			_functionTable.Add( 75, CmdSOLBEZOCallSendIndividualPlayerPhotoChunk );
			_functionTable.Add( 76, CmdSOLBEZOCallReadyToReceiveNextPlayer );
			_functionTable.Add( 77, CmdSOLBEZOCallAllPlayerDataSent );
			_functionTable.Add( 78, CmdSOLBEZOCallSendPlayerDataReceived );
			_functionTable.Add( 79, CmdSOLBEZOCallReadyForNextTriviaPackEntry );
			_functionTable.Add( 80, CmdSOLBEZOCallSyncSyncGameplayTestModeSettings );
			_functionTable.Add( 81, CmdSOLBEZOCallSyncPlayableWorkingContentSettings );
			_functionTable.Add( 82, CmdSOLBEZOCallSendReceiptOfImage );
			_functionTable.Add( 83, CmdSOLBEZOCallCreateTempPlayer );
			_functionTable.Add( 84, CmdSOLBEZOCallPrepareForNewChunkedImage );
			_functionTable.Add( 85, CmdSOLBEZOCallSendImageTimeTaken );
			_functionTable.Add( 86, CmdSOLBEZOCallSendImageChunk );
			_functionTable.Add( 87, CmdSOLBEZOCallSendSmallImageChunk );
			_functionTable.Add( 88, CmdSOLBEZOCallConfirmNewPlayer );
			_functionTable.Add( 89, CmdSOLBEZOCallSaveRetakenPhoto );
			_functionTable.Add( 90, CmdSOLBEZOCallClearAllPlayers );
			_functionTable.Add( 91, CmdSOLBEZOCallClearTempPlayerData );
			_functionTable.Add( 92, CmdSOLBEZOCallSerializeActivePlayer );
			_functionTable.Add( 93, CmdSOLBEZOCallIncrementStickerRewardProgressBar );
			_functionTable.Add( 94, CmdSOLBEZOCallPlayProgressBarRewardAnimation );
			_functionTable.Add( 95, CmdSOLBEZOCallPlayGetRewardAnimation );
			_functionTable.Add( 96, CmdSOLBEZOCallRevealStickerRewards );
			_functionTable.Add( 97, CmdSOLBEZOCallRewardSelected );
			// Ids 98 to 100 belong to SetMusicEnabled, SetSfxEnabled and SetGiphyEnabled. Each
			// writes one bool after its id.
			_functionTable.Add( 98, CmdSetMusicEnabled );
			_functionTable.Add( 99, CmdSetSfxEnabled );
			_functionTable.Add( 100, CmdSetGiphyEnabled );
			_functionTable.Add( 101, CmdSOLBEZOCallPushGameStateChooseModePopup );
			_functionTable.Add( 102, CmdSOLBEZOCallResetMode );
			_functionTable.Add( 103, CmdSOLBEZOCallSetGameStateTyperTeamSetup );
			_functionTable.Add( 104, CmdSOLBEZOCallSetGameStateGuesserTeamSetup );
			_functionTable.Add( 105, CmdSOLBEZOCallChangeTeamChoice );
			_functionTable.Add( 106, CmdSOLBEZOCallSetTeams );
			_functionTable.Add( 107, CmdSOLBEZOCallDoWheelSequence );
			_functionTable.Add( 108, CmdSOLBEZOCallConfirmTeamOrderAndSetToNextScreen );
			_functionTable.Add( 109, CmdSOLBEZOCallSetGameStatePassPhone );
			_functionTable.Add( 110, CmdSOLBEZOCallSetCurrentTeamRoundScore );
			_functionTable.Add( 111, CmdSOLBEZOCallSetCurrenTeamIndex );
			_functionTable.Add( 112, CmdSOLBEZOCallSetCurrentRoundIndex );
			_functionTable.Add( 113, CmdSOLBEZOCallSetWhoseTurnToChoosePack );
			_functionTable.Add( 114, CmdSOLBEZOCallSetMatchScores );
			_functionTable.Add( 115, CmdSOLBEZOCallResetCompetitiveModeData );
			_functionTable.Add( 116, CmdSOLBEZOCallSetGameStateRoundOver );
			_functionTable.Add( 117, CmdSOLBEZOCallSetGameStatePlayAgain );
			_functionTable.Add( 118, CmdSOLBEZOCallSetCurrentMode );
			_functionTable.Add( 119, CmdSOLBEZOCallSetGameStateWatchOtherScreen );
			_functionTable.Add( 120, CmdSOLBEZOCallSetGameStateModeSplash );
			_functionTable.Add( 121, CmdSOLBEZOCallDoReconstructionCompetitiveMode );
			_functionTable.Add( 122, CmdSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave );
			_functionTable.Add( 123, CmdSOLBEZOCallSetCasualModeReconstructionScreen );
			_functionTable.Add( 124, CmdSOLBEZOCallSetRoundEndData );
			_functionTable.Add( 125, CmdSOLBEZOCallSetGameOverData );
			_functionTable.Add( 126, CmdSOLBEZOCallSetGameStatePassPurchaseSuccessful );
			_functionTable.Add( 127, CmdSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput );
			_functionTable.Add( 128, CmdSOLBEZOCallSyncPassInfo );
			_functionTable.Add( 129, CmdSOLBEZOCallSyncWeltafenBannerEnabledOnTyper );
			_functionTable.Add( 130, CmdSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen );
			_functionTable.Add( 131, CmdSOLBEZOCallTriggerEmojiLauncher );
			_functionTable.Add( 132, CmdSOLBEZOCallSpawnBalloon );
			_functionTable.Add( 133, CmdSOLBEZOCallTapBalloon );
			_functionTable.Add( 134, CmdSOLBEZOCallPushGameStateUnlockedPackSelect );
			_functionTable.Add( 135, CmdSOLBEZOCallPopGameStateUnlockedPackSelect );
			_functionTable.Add( 136, CmdSOLBEZOCallPushGameStatePassExpirationPopup );
			_functionTable.Add( 137, CmdSOLBEZOCallPopGameStatePassExpirationPopup );
			_functionTable.Add( 138, CmdSOLBEZOCallOpenLinkToAppStorePage );
			_functionTable.Add( 139, CmdSOLBEZOCallSetupPassPurchaseStore );
			_functionTable.Add( 140, CmdSOLBEZOCallSetPassPurchaseButtonsText );
			_functionTable.Add( 141, CmdSOLBEZOCallHidePassPurchaseButtonsText );
			_functionTable.Add( 142, CmdSOLBEZOCallShowVersusChallengeAcceptedPopup );
			_functionTable.Add( 143, CmdSOLBEZOCallHideVersusChallengeAcceptedPopup );
			_functionTable.Add( 144, CmdSOLBEZOCallShowVersusChallengeWonPopup );
			_functionTable.Add( 145, CmdSOLBEZOCallHideVersusChallengeWonPopup );
			_functionTable.Add( 146, CmdSOLBEZOCallPrecacheVersusPrizeImages );
			// The last entry is id 147, so the table holds 148 consecutive ids starting at 0. A
			// new message needs the next free number both here and in its sender's leading short.
			_functionTable.Add( 147, CmdSOLBEZOCallSyncPackUnlocks );

			// The target peer is fixed once at Awake. A device connected after that is not picked
			// up by this instance.
			_targetDevicePeerId = SOLBEZO.GetConnectedDeviceOption().deviceID;

			// The flag is set before subscribing; later Awake calls check only the flag, not
			// whether the handler is attached.
			_initialized = true;

			// Subscribing only inside the guard keeps the handler attached once, so each incoming
			// message is queued a single time.
			SOLBEZOMultiPeerManager.Singleton().OnNetworkCall += HandleNetworkCall;
		}

		// The base Awake runs on every call, including when the guard skips setup.
		base.Awake();
	}

	/// <summary>
	/// Pattern for every pair below: the public override does not run the action locally. It writes
	/// the function id, then the arguments, and sends them to the paired phone. The matching Cmd
	/// method reads the arguments back in the same order and types, then calls the base
	/// implementation on that phone.
	/// </summary>
	public override void SOLBEZOCallSendAppVersion( string appVersion ) {
		// Each call builds a new writer. No buffer is kept or reused between sends, so one
		// message's bytes cannot carry over into the next.
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// The leading short must match id 0 in the table in Awake.
		buffer.Write( (short)0 );
		// The version string is the whole payload after the id.
		buffer.Write( appVersion );

		SendNetworkCall( buffer, true );
	}

	/// <summary>
	/// Runs on the receiving phone from the frame queue. It calls base, so the message is not sent
	/// back to the sender.
	/// </summary>
	public void CmdSOLBEZOCallSendAppVersion( SOLBEZOBufferReader buffer ) {
		// Reading starts at the version string, the first field the sender wrote after the id.
		string appVersion = buffer.ReadString();

		base.SOLBEZOCallSendAppVersion( appVersion );
	}

	/// <summary>
	/// Only the action value is sent. SOLBEZOCallDeterminePermission runs its base logic only on
	/// the phone that receives this message.
	/// </summary>
	public override void SOLBEZOCallDeterminePermission( NetworkedAction action ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)1 );
		// Enums travel as Int32 and are cast back on receipt. Both phones need the same numeric
		// enum values.
		buffer.Write( (int)action );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallDeterminePermission( SOLBEZOBufferReader buffer ) {
		// An int-to-enum cast checks nothing. A number with no NetworkedAction member still
		// becomes an enum value and reaches base without an exception. The same holds for every
		// enum cast in the Cmd methods below.
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();

		base.SOLBEZOCallDeterminePermission( action );
	}

	public override void SOLBEZOCallReceivePermissionFromOtherDevice( NetworkedAction action, bool allowAction ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)2 );
		buffer.Write( (int)action );
		// The bool is written after the action, and CmdSOLBEZOCallReceivePermissionFromOtherDevice
		// reads it in that same position.
		buffer.Write( allowAction );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallReceivePermissionFromOtherDevice( SOLBEZOBufferReader buffer ) {
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();
		bool allowAction = buffer.ReadBoolean();

		base.SOLBEZOCallReceivePermissionFromOtherDevice( action, allowAction );
	}

	public override void SOLBEZOCallSendReceiptOfAction( NetworkedAction action ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 1, 3 and 4 share one payload, a single Int32 action; only the id decides which base
		// method runs on the other phone.
		buffer.Write( (short)3 );
		buffer.Write( (int)action );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendReceiptOfAction( SOLBEZOBufferReader buffer ) {
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();

		base.SOLBEZOCallSendReceiptOfAction( action );
	}

	public override void SOLBEZOCallActionReceivedByOtherDevice( NetworkedAction action ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// The same single-Int32 layout as id 3, but sent under id 4, so the other phone calls
		// SOLBEZOCallActionReceivedByOtherDevice instead.
		buffer.Write( (short)4 );
		buffer.Write( (int)action );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallActionReceivedByOtherDevice( SOLBEZOBufferReader buffer ) {
		NetworkedAction action = (NetworkedAction)buffer.ReadInt32();

		base.SOLBEZOCallActionReceivedByOtherDevice( action );
	}

	public override void SOLBEZOCallReenableInteractivity() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// The payload is the id alone; the receiving Cmd method reads nothing more from the
		// buffer.
		buffer.Write( (short)5 );

		SendNetworkCall( buffer, true );
	}

	/// <summary>
	/// The reader is not touched: the id has already chosen this method, and there are no fields to
	/// read.
	/// </summary>
	public void CmdSOLBEZOCallReenableInteractivity( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallReenableInteractivity();
	}

	public override void SOLBEZOCallPopGameState() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Another id-only message. The receiving phone calls base.SOLBEZOCallPopGameState with no
		// arguments.
		buffer.Write( (short)6 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPopGameState( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPopGameState();
	}

	public override void SOLBEZOCallPushGameStatePauseMenuFeedback() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)7 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStatePauseMenuFeedback( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStatePauseMenuFeedback();
	}

	public override void SOLBEZOCallPushGameStateOtherDeviceInNativePopup( bool animateIn, string textToShow ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)8 );
		buffer.Write( animateIn );
		// Fields are written in order: the bool, then the string. The reader must follow the same
		// order, or every later field is misread.
		buffer.Write( textToShow );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStateOtherDeviceInNativePopup( SOLBEZOBufferReader buffer ) {
		// The bool is read first because the sender wrote it before the string; only then does
		// ReadString start at the string's bytes.
		bool animateIn = buffer.ReadBoolean();
		string textToShow = buffer.ReadString();

		base.SOLBEZOCallPushGameStateOtherDeviceInNativePopup( animateIn, textToShow );
	}

	public override void SOLBEZOCallPopGameStateOtherDeviceInNativePopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)9 );

		SendNetworkCall( buffer, true );
	}

	/// <summary>
	/// There is no payload to read; the receiving side only needs to know which base method to
	/// call.
	/// </summary>
	public void CmdSOLBEZOCallPopGameStateOtherDeviceInNativePopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPopGameStateOtherDeviceInNativePopup();
	}

	public override void SOLBEZOCallPushFeedbackRequestPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)10 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushFeedbackRequestPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushFeedbackRequestPopup();
	}

	public override void SOLBEZOCallCloseFeedbackRequestPopup( bool acceptedReminder ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)11 );
		// One bool follows the id, and the receiver reads it back with ReadBoolean.
		buffer.Write( acceptedReminder );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallCloseFeedbackRequestPopup( SOLBEZOBufferReader buffer ) {
		bool acceptedReminder = buffer.ReadBoolean();

		base.SOLBEZOCallCloseFeedbackRequestPopup( acceptedReminder );
	}

	public override void SOLBEZOCallPauseTutorialVideo() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)12 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPauseTutorialVideo( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPauseTutorialVideo();
	}

	public override void SOLBEZOCallSendPauseTutorialVideoReceipt() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id 13 is a separate message from id 12. Neither carries a payload, so the id alone tells
		// the other phone which base method to run.
		buffer.Write( (short)13 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendPauseTutorialVideoReceipt( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSendPauseTutorialVideoReceipt();
	}

	public override void SOLBEZOCallClosePauseMenuFeedback() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the timer value belongs to id 15, not to this close message.
		buffer.Write( (short)14 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallClosePauseMenuFeedback( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallClosePauseMenuFeedback();
	}

	public override void SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback( float gameplayTimer ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)15 );
		// A float is written here and read back with ReadSingle.
		buffer.Write( gameplayTimer );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback( SOLBEZOBufferReader buffer ) {
		// The float is passed to base exactly as read; this layer does not convert, clamp or round
		// the timer.
		float gameplayTimer = buffer.ReadSingle();

		base.SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback( gameplayTimer );
	}

	public override void SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)16 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup();
	}

	public override void SOLBEZOCallPushGameStateVideoPlayerPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)17 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStateVideoPlayerPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStateVideoPlayerPopup();
	}

	public override void SOLBEZOCallPushPurchaseFeedbackPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)18 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushPurchaseFeedbackPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushPurchaseFeedbackPopup();
	}

	public override void SOLBEZOCallSetGameStateTyperGameplay() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 19 to 23 are id-only state changes; each Cmd ignores the reader and calls the
		// matching base setter on the other phone.
		buffer.Write( (short)19 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateTyperGameplay( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateTyperGameplay();
	}

	public override void SOLBEZOCallSetGameStateGuesserGameplay() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)20 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateGuesserGameplay( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateGuesserGameplay();
	}

	public override void SOLBEZOCallSetGameStatePackSelect() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)21 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePackSelect( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStatePackSelect();
	}

	public override void SOLBEZOCallSetGameStateResultsScreen() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)22 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateResultsScreen( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateResultsScreen();
	}

	public override void SOLBEZOCallSetGameStateStickerPlacement() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)23 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateStickerPlacement( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateStickerPlacement();
	}

	public override void SOLBEZOCallSetGameStatePlayerSelectFeedback( bool transitionToGameplay ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)24 );
		// The bool is the only field and is forwarded unchanged to the base method on the other
		// phone.
		buffer.Write( transitionToGameplay );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePlayerSelectFeedback( SOLBEZOBufferReader buffer ) {
		bool transitionToGameplay = buffer.ReadBoolean();

		base.SOLBEZOCallSetGameStatePlayerSelectFeedback( transitionToGameplay );
	}

	public override void SOLBEZOCallSetAddingNewPlayer( bool addingNewPlayer ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)25 );
		// One bool after id 25; the Cmd method reads it back and hands it to base.
		buffer.Write( addingNewPlayer );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetAddingNewPlayer( SOLBEZOBufferReader buffer ) {
		bool addingNewPlayer = buffer.ReadBoolean();

		base.SOLBEZOCallSetAddingNewPlayer( addingNewPlayer );
	}

	public override void SOLBEZOCallSetRetakingPlayerPhoto( bool retakingPlayerPhoto ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)26 );
		// Same single-bool layout as ids 24, 25 and 27; only the id tells the receiver which flag
		// this is.
		buffer.Write( retakingPlayerPhoto );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetRetakingPlayerPhoto( SOLBEZOBufferReader buffer ) {
		bool retakingPlayerPhoto = buffer.ReadBoolean();

		base.SOLBEZOCallSetRetakingPlayerPhoto( retakingPlayerPhoto );
	}

	public override void SOLBEZOCallSetCurrentPlayerPhotoRetaken( bool retaken ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)27 );
		// The bool goes out as the only field after id 27.
		buffer.Write( retaken );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCurrentPlayerPhotoRetaken( SOLBEZOBufferReader buffer ) {
		bool retaken = buffer.ReadBoolean();

		base.SOLBEZOCallSetCurrentPlayerPhotoRetaken( retaken );
	}

	public override void SOLBEZOCallSetActivePlayer( GameMode gameMode, int activePlayerID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)28 );
		// The game mode is written as an Int32 ahead of the player id. The two values must be read
		// back in that order.
		buffer.Write( (int)gameMode );
		buffer.Write( activePlayerID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetActivePlayer( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		int activePlayerID = buffer.ReadInt32();

		base.SOLBEZOCallSetActivePlayer( gameMode, activePlayerID );
	}

	public override void SOLBEZOCallSelectPlayerTemporarily( GameMode gameMode, int playerID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)29 );
		// Same two-field layout as id 28: the mode as Int32, then the player id.
		buffer.Write( (int)gameMode );
		buffer.Write( playerID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSelectPlayerTemporarily( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		// The player id is read after the mode, just as CmdSOLBEZOCallSetActivePlayer does for id
		// 28.
		int playerID = buffer.ReadInt32();

		base.SOLBEZOCallSelectPlayerTemporarily( gameMode, playerID );
	}

	public override void SOLBEZOCallSetGameStatePlayerSelect() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiver calls base.SOLBEZOCallSetGameStatePlayerSelect with no arguments.
		buffer.Write( (short)30 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePlayerSelect( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStatePlayerSelect();
	}

	public override void SOLBEZOCallSaveRoundEndData() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)31 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSaveRoundEndData( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSaveRoundEndData();
	}

	public override void SOLBEZOCallGameplayFinished() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)32 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallGameplayFinished( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallGameplayFinished();
	}

	public override void SOLBEZOCallSendPackSelectAction( PackSelectAction action, PackSelectTrackedValues trackedValues ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)33 );
		buffer.Write( (int)action );
		// SOLBEZOSerializationMethods writes the tracked values. The reader must use the matching
		// ReadPackSelectTrackedValues so the byte layout agrees.
		SOLBEZOSerializationMethods.Write( buffer, trackedValues );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendPackSelectAction( SOLBEZOBufferReader buffer ) {
		PackSelectAction action = (PackSelectAction)buffer.ReadInt32();
		// Any field added to PackSelectTrackedValues has to be handled in both the Write overload
		// and this reader, or every byte after it is read at the wrong offset.
		PackSelectTrackedValues trackedValues = SOLBEZOSerializationMethods.ReadPackSelectTrackedValues( buffer );

		base.SOLBEZOCallSendPackSelectAction( action, trackedValues );
	}

	public override void SOLBEZOCallBouncePackInfoPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)34 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallBouncePackInfoPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallBouncePackInfoPopup();
	}

	public override void SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState( PackSelectPushNotificationSlideout.State state, bool animate ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)35 );
		// The nested State enum travels as Int32, like every other enum here, and the animate flag
		// follows it.
		buffer.Write( (int)state );
		buffer.Write( animate );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState( SOLBEZOBufferReader buffer ) {
		PackSelectPushNotificationSlideout.State state = (PackSelectPushNotificationSlideout.State)buffer.ReadInt32();
		// The bool is read after the Int32 state, in the order the sender wrote them.
		bool animate = buffer.ReadBoolean();

		base.SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState( state, animate );
	}

	public override void SOLBEZOCallPlayerSelectOtherScreenTransitionComplete() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)36 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPlayerSelectOtherScreenTransitionComplete( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPlayerSelectOtherScreenTransitionComplete();
	}

	public override void SOLBEZOCallTransitionToPlayerMenu() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)37 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTransitionToPlayerMenu( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallTransitionToPlayerMenu();
	}

	public override void SOLBEZOCallTransitionToConfirmPlayer() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 37 to 41 are transition messages with no payload; the receiving phone runs the base
		// method that matches the id.
		buffer.Write( (short)38 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTransitionToConfirmPlayer( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallTransitionToConfirmPlayer();
	}

	public override void SOLBEZOCallTransitionToRetakePhoto() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)39 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTransitionToRetakePhoto( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallTransitionToRetakePhoto();
	}

	public override void SOLBEZOCallTransitionToNewPhoto() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)40 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTransitionToNewPhoto( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallTransitionToNewPhoto();
	}

	public override void SOLBEZOCallTransitionToConfirmPhoto() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)41 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTransitionToConfirmPhoto( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallTransitionToConfirmPhoto();
	}

	public override void SOLBEZOCallEndRound() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; base.SOLBEZOCallEndRound runs only on the receiving phone.
		buffer.Write( (short)42 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallEndRound( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallEndRound();
	}

	/// <summary>
	/// Six fields go out in a fixed order. Adding or moving one means changing
	/// CmdSOLBEZOCallSendGuesserRoundFinishedAnalyticsData to match.
	/// </summary>
	public override void SOLBEZOCallSendGuesserRoundFinishedAnalyticsData( bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)43 );
		buffer.Write( manualRoundQuit );
		buffer.Write( packName );
		buffer.Write( packID );
		buffer.Write( score );
		buffer.Write( phrasesSkipped );
		buffer.Write( isRandomPack );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendGuesserRoundFinishedAnalyticsData( SOLBEZOBufferReader buffer ) {
		bool manualRoundQuit = buffer.ReadBoolean();
		// packName is read right after the first bool, at the same position the sender wrote it,
		// before the three Int32 values.
		string packName = buffer.ReadString();
		int packID = buffer.ReadInt32();
		int score = buffer.ReadInt32();
		int phrasesSkipped = buffer.ReadInt32();
        // The random-pack flag is the last of six fields. Dropping or reordering any read before
        // it would shift this one onto the wrong bytes.
        bool isRandomPack = buffer.ReadBoolean();

        base.SOLBEZOCallSendGuesserRoundFinishedAnalyticsData( manualRoundQuit, packName, packID, score, phrasesSkipped, isRandomPack );
	}

	public override void SOLBEZOCallSetActiveTriviaCache( int packID, bool isRandomPack ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)44 );
		// The pack id comes first, then the random-pack flag; the receiver reads them back in that
		// order.
		buffer.Write( packID );
		buffer.Write( isRandomPack );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetActiveTriviaCache( SOLBEZOBufferReader buffer ) {
		int packID = buffer.ReadInt32();
        bool isRandomPack = buffer.ReadBoolean();

        base.SOLBEZOCallSetActiveTriviaCache( packID, isRandomPack );
	}

	/// <summary>
	/// The relay is the same as for the SOLBEZOCall methods: id 45 and no payload, with the base
	/// method running only on the other phone.
	/// </summary>
	public override void PlayPackSelectedSound() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)45 );

		SendNetworkCall( buffer, true );
	}

	public void CmdPlayPackSelectedSound( SOLBEZOBufferReader buffer ) {
		base.PlayPackSelectedSound();
	}

	public override void SOLBEZOCallPullTriviaPackEntry( int entryID, bool cacheGuesserCurrentPhraseData ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)46 );
		// The entry id is an Int32, followed by the caching flag; both pass straight to base on
		// the other phone.
		buffer.Write( entryID );
		buffer.Write( cacheGuesserCurrentPhraseData );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPullTriviaPackEntry( SOLBEZOBufferReader buffer ) {
		int entryID = buffer.ReadInt32();
		bool cacheGuesserCurrentPhraseData = buffer.ReadBoolean();

		base.SOLBEZOCallPullTriviaPackEntry( entryID, cacheGuesserCurrentPhraseData );
	}

	public override void SOLBEZOCallStartOtherDeviceRoundScore( int roundScore, int totalScore ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)47 );
		// Round score is written before total score. Both are Int32, so swapped reads would not
		// fail: the values would reach base silently exchanged.
		buffer.Write( roundScore );
		buffer.Write( totalScore );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallStartOtherDeviceRoundScore( SOLBEZOBufferReader buffer ) {
		int roundScore = buffer.ReadInt32();
		// Total score is the second Int32, read in the position it was written.
		int totalScore = buffer.ReadInt32();

		base.SOLBEZOCallStartOtherDeviceRoundScore( roundScore, totalScore );
	}

	public override void SOLBEZOCallShowGuesserTriviaPackEntryInfo() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)48 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowGuesserTriviaPackEntryInfo( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallShowGuesserTriviaPackEntryInfo();
	}

	public override void SOLBEZOCallSetGameplayState( string stateTypeString ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)49 );
		// The state travels as a string, not as an enum Int32, so the two phones must agree on its
		// spelling rather than on a number.
		buffer.Write( stateTypeString );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameplayState( SOLBEZOBufferReader buffer ) {
		// The string is handed to base unchanged; this layer does not check it against any list of
		// states.
		string stateTypeString = buffer.ReadString();

		base.SOLBEZOCallSetGameplayState( stateTypeString );
	}

	public override void SOLBEZOCallStateChangeReceived() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallStateChangeReceived.
		buffer.Write( (short)50 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallStateChangeReceived( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallStateChangeReceived();
	}

	public override void SOLBEZOCallStartEndingTransition() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)51 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallStartEndingTransition( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallStartEndingTransition();
	}

	public override void SOLBEZOCallGuesserGameplayIntroEnterCountdown() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)52 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallGuesserGameplayIntroEnterCountdown( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallGuesserGameplayIntroEnterCountdown();
	}

	public override void SOLBEZOCallGuesserGameplayIntroGameplayCallout() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)53 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallGuesserGameplayIntroGameplayCallout( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallGuesserGameplayIntroGameplayCallout();
	}

	public override void SOLBEZOCallGuesserGameplayOutroShowScore() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)54 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallGuesserGameplayOutroShowScore( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallGuesserGameplayOutroShowScore();
	}

	public override void SOLBEZOCallBounceGuesserGameplayIntroTimer( int counterIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)55 );
		// counterIndex is the only field after id 55.
		buffer.Write( counterIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallBounceGuesserGameplayIntroTimer( SOLBEZOBufferReader buffer ) {
		int counterIndex = buffer.ReadInt32();

		base.SOLBEZOCallBounceGuesserGameplayIntroTimer( counterIndex );
	}

	public override void SOLBEZOCallSetGuesserGameplayTimer( float timerValue, bool reconstructing ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)56 );
		// The float comes first, then the bool; the receiver calls ReadSingle and then ReadBoolean
		// in that order.
		buffer.Write( timerValue );
		buffer.Write( reconstructing );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGuesserGameplayTimer( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();
		bool reconstructing = buffer.ReadBoolean();

		base.SOLBEZOCallSetGuesserGameplayTimer( timerValue, reconstructing );
	}

	public override void SOLBEZOCallSyncGameplayTimerToGuesser( float timerValue ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)57 );
		// Ids 57 to 61 share one payload, a single float timer value; only the id picks the base
		// method.
		buffer.Write( timerValue );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncGameplayTimerToGuesser( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();

		base.SOLBEZOCallSyncGameplayTimerToGuesser( timerValue );
	}

	public override void SOLBEZOCallAcknowledgeTimerSetOverNetwork( float timerValue ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)58 );
		// The same single-float layout as id 57, under id 58.
		buffer.Write( timerValue );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallAcknowledgeTimerSetOverNetwork( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();

		base.SOLBEZOCallAcknowledgeTimerSetOverNetwork( timerValue );
	}

	public override void SOLBEZOCallShowGuesserSixtySecondsWarning( float timerValue ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)59 );
		// Ids 59, 60 and 61 differ only in the id; each sends the current timer value as one
		// float.
		buffer.Write( timerValue );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowGuesserSixtySecondsWarning( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();

		base.SOLBEZOCallShowGuesserSixtySecondsWarning( timerValue );
	}

	public override void SOLBEZOCallShowGuesserThirtySecondsWarning( float timerValue ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)60 );
		buffer.Write( timerValue );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowGuesserThirtySecondsWarning( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();

		base.SOLBEZOCallShowGuesserThirtySecondsWarning( timerValue );
	}

	public override void SOLBEZOCallShowGuesserTenSecondsWarning( float timerValue ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)61 );
		buffer.Write( timerValue );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowGuesserTenSecondsWarning( SOLBEZOBufferReader buffer ) {
		float timerValue = buffer.ReadSingle();

		base.SOLBEZOCallShowGuesserTenSecondsWarning( timerValue );
	}

	public override void SOLBEZOCallSendGuesserEmoji( EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)62 );
		// The shared serializer writes the emoji struct before the display id, so the receiver
		// must finish ReadEmojiDatabaseEntry_NetworkStruct before it reads the Int32.
		SOLBEZOSerializationMethods.Write( buffer, emojiDatabaseEntry_NetworkStruct );
		buffer.Write( emojiDisplayID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendGuesserEmoji( SOLBEZOBufferReader buffer ) {
		EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct( buffer );
		// The display id is read after the struct, at the position the sender wrote it.
		int emojiDisplayID = buffer.ReadInt32();

		base.SOLBEZOCallSendGuesserEmoji( emojiDatabaseEntry_NetworkStruct, emojiDisplayID );
	}

	public override void SOLBEZOCallSendGuesserReconstructionEmoji( EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Same layout as id 62. The separate id sends it to
		// SOLBEZOCallSendGuesserReconstructionEmoji instead.
		buffer.Write( (short)63 );
		SOLBEZOSerializationMethods.Write( buffer, emojiDatabaseEntry_NetworkStruct );
		buffer.Write( emojiDisplayID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendGuesserReconstructionEmoji( SOLBEZOBufferReader buffer ) {
		EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct( buffer );
		int emojiDisplayID = buffer.ReadInt32();

		base.SOLBEZOCallSendGuesserReconstructionEmoji( emojiDatabaseEntry_NetworkStruct, emojiDisplayID );
	}

	public override void SOLBEZOCallDestroyGuesserEmoji( int displayID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)64 );
		// Only the display id is sent; it is the one value base receives on the other phone.
		buffer.Write( displayID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallDestroyGuesserEmoji( SOLBEZOBufferReader buffer ) {
		int displayID = buffer.ReadInt32();

		base.SOLBEZOCallDestroyGuesserEmoji( displayID );
	}

	public override void SOLBEZOCallSendFillerEmojiToGuesser( EmojiDatabaseEntry_NetworkStruct[] fillerEmoji, float timeLeft ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// If fillerEmoji is null, reading its Length throws a NullReferenceException, and the
		// message is never sent.
		buffer.Write( (short)65 );
		// The count goes out as a 16-bit prefix ahead of the elements. The receiver allocates an
		// array of that size, then reads that many entries.
		buffer.Write( (short)fillerEmoji.Length );

		// Entries are written in array order, so the receiving loop fills the new array in the
		// same order.
		for( int i = 0; i < fillerEmoji.Length; ++i ) {
			SOLBEZOSerializationMethods.Write( buffer, fillerEmoji[i] );
		}

		// timeLeft follows the array, so the reader can only reach it after consuming every emoji
		// entry.
		buffer.Write( timeLeft );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendFillerEmojiToGuesser( SOLBEZOBufferReader buffer ) {
		// The length is read as the 16-bit prefix, then widened to int for the array size. A zero
		// count gives an empty array and no entries are read.
		int fillerEmoji_Length = buffer.ReadUInt16();
		// ReadUInt16 reads the short's bits as unsigned, so any count from 0 to 65535 comes back
		// intact. For example, 40000 is written as the short -25536 and read back as 40000.
		EmojiDatabaseEntry_NetworkStruct[] fillerEmoji = new EmojiDatabaseEntry_NetworkStruct[fillerEmoji_Length];

		for( int i = 0; i < fillerEmoji_Length; ++i ) {
			// Each entry is read with the serializer that matches the sender's Write overload, one
			// per loop pass.
			fillerEmoji[i] = SOLBEZOSerializationMethods.ReadEmojiDatabaseEntry_NetworkStruct( buffer );
		}

		float timeLeft = buffer.ReadSingle();

		base.SOLBEZOCallSendFillerEmojiToGuesser( fillerEmoji, timeLeft );
	}

	/// <summary>
	/// Seven fields go out in a fixed order. CmdSOLBEZOCallResolveTriviaPackEntry reads them back in
	/// exactly this sequence.
	/// </summary>
	public override void SOLBEZOCallResolveTriviaPackEntry( bool scored, int nextPackID, int nextPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)66 );
		buffer.Write( scored );
		buffer.Write( nextPackID );
		buffer.Write( nextPackEntryID );
		buffer.Write( newScore );
		buffer.Write( newPhrasesSkipped );
		// timeLeft is the only float among the seven fields. It sits between the four Int32 values
		// and the closing bool.
		buffer.Write( timeLeft );
		buffer.Write( isRandomPack );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallResolveTriviaPackEntry( SOLBEZOBufferReader buffer ) {
		bool scored = buffer.ReadBoolean();
		int nextPackID = buffer.ReadInt32();
		int nextPackEntryID = buffer.ReadInt32();
		// newScore and newPhrasesSkipped are both Int32 and sit next to each other, so swapped
		// reads would pass them to base in the wrong places with no error.
		int newScore = buffer.ReadInt32();
		int newPhrasesSkipped = buffer.ReadInt32();
		float timeLeft = buffer.ReadSingle();
		bool isRandomPack = buffer.ReadBoolean();

		base.SOLBEZOCallResolveTriviaPackEntry( scored, nextPackID, nextPackEntryID, newScore, newPhrasesSkipped, timeLeft, isRandomPack );
	}

	public override void SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction( int newScore, int phrasesSkipped ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)67 );
		// Score first, then phrases skipped, both as Int32.
		buffer.Write( newScore );
		buffer.Write( phrasesSkipped );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction( SOLBEZOBufferReader buffer ) {
		int newScore = buffer.ReadInt32();
		int phrasesSkipped = buffer.ReadInt32();

		base.SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction( newScore, phrasesSkipped );
	}

	public override void SOLBEZOCallSyncReconstructionDeviceInfo( SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)68 );
		// The device info struct is the whole payload. The other phone decodes it with
		// ReadSOLBEZODiscoveredDeviceOptionDeviceInfoStruct.
		SOLBEZOSerializationMethods.Write( buffer, deviceInfo );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncReconstructionDeviceInfo( SOLBEZOBufferReader buffer ) {
		// All bytes after the id belong to this one struct, so the read must consume exactly what
		// the Write overload produced.
		SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo = SOLBEZOSerializationMethods.ReadSOLBEZODiscoveredDeviceOptionDeviceInfoStruct( buffer );

		base.SOLBEZOCallSyncReconstructionDeviceInfo( deviceInfo );
	}

	/// <summary>
	/// The reconstruction struct comes first, followed by five plain fields. Both strings are
	/// length-prefixed by the buffer writer.
	/// </summary>
	public override void SOLBEZOCallSendCasualReconstructionData( CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)69 );
		SOLBEZOSerializationMethods.Write( buffer, data );
		// After the struct come five plain fields in this order: bool, string, bool, string, bool.
		buffer.Write( initiatedConnection );
		buffer.Write( gameID );
		buffer.Write( gameIDIsFresh );
		buffer.Write( connectionID );
		buffer.Write( shouldShowWeltafenBanner );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendCasualReconstructionData( SOLBEZOBufferReader buffer ) {
		CasualModeReconstructionData.NetworkStruct data = SOLBEZOSerializationMethods.ReadCasualModeReconstructionDataNetworkStruct( buffer );
		bool initiatedConnection = buffer.ReadBoolean();
		string gameID = buffer.ReadString();
		bool gameIDIsFresh = buffer.ReadBoolean();
		// connectionID is read after gameIDIsFresh, matching the writer. The two strings cannot be
		// read back to back, because a bool lies between them.
		string connectionID = buffer.ReadString();
		bool shouldShowWeltafenBanner = buffer.ReadBoolean();

		base.SOLBEZOCallSendCasualReconstructionData( data, initiatedConnection, gameID, gameIDIsFresh, connectionID, shouldShowWeltafenBanner );
	}

	public override void SOLBEZOCallSendCompetitiveReconstructionData( CompetitiveModeData.NetworkStruct data ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)70 );
		// The competitive data struct is the whole payload, read back with
		// ReadCompetitiveModeDataNetworkStruct.
		SOLBEZOSerializationMethods.Write( buffer, data );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendCompetitiveReconstructionData( SOLBEZOBufferReader buffer ) {
		CompetitiveModeData.NetworkStruct data = SOLBEZOSerializationMethods.ReadCompetitiveModeDataNetworkStruct( buffer );

		base.SOLBEZOCallSendCompetitiveReconstructionData( data );
	}

	public override void SOLBEZOCallSendGroupLastTimeModifiedBinary( GameMode gameMode, long timeModifiedBinary ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)71 );
		buffer.Write( (int)gameMode );
		// The long is written as 8 bytes and read with ReadInt64.
		buffer.Write( timeModifiedBinary );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendGroupLastTimeModifiedBinary( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		// The 64-bit value follows the mode's Int32 and reaches base unchanged.
		long timeModifiedBinary = buffer.ReadInt64();

		base.SOLBEZOCallSendGroupLastTimeModifiedBinary( gameMode, timeModifiedBinary );
	}

	public override void SOLBEZOCallSendFinalReconstructionReadyConfirmation() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)72 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendFinalReconstructionReadyConfirmation( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSendFinalReconstructionReadyConfirmation();
	}

	public override void SOLBEZOCallPrepToReceivePlayerData( GameMode gameMode ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)73 );
		// One GameMode as Int32 is the whole payload.
		buffer.Write( (int)gameMode );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPrepToReceivePlayerData( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallPrepToReceivePlayerData( gameMode );
	}

	public override void SOLBEZOCallSendInvidiualPlayerData( PlayerData_NetworkStruct playerData, float connectionPercent ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)74 );
		// The player struct comes first, then the connection percent as a float.
		SOLBEZOSerializationMethods.Write( buffer, playerData );
		buffer.Write( connectionPercent );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendInvidiualPlayerData( SOLBEZOBufferReader buffer ) {
		PlayerData_NetworkStruct playerData = SOLBEZOSerializationMethods.ReadPlayerData_NetworkStruct( buffer );
		// The float can only be read after ReadPlayerData_NetworkStruct has consumed every byte of
		// the struct.
		float connectionPercent = buffer.ReadSingle();

		base.SOLBEZOCallSendInvidiualPlayerData( playerData, connectionPercent );
	}

	/// <summary>
	/// One slice of a larger photo. position and length describe where the slice sits in the whole
	/// image, and the 16-bit count gives the number of bytes that follow.
	/// </summary>
	public override void SOLBEZOCallSendIndividualPlayerPhotoChunk( int position, int length, byte[] chunk ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)75 );
		// position and length are written before the byte count. Neither depends on how many bytes
		// this chunk carries.
		buffer.Write( position );
		buffer.Write( length );
		// The byte count goes out as a 16-bit prefix, then the bytes one by one.
		buffer.Write( (short)chunk.Length );

		// Each byte is written with its own Write call, and the receiving loop reads it back with
		// its own ReadByte.
		for( int i = 0; i < chunk.Length; ++i ) {
			buffer.Write( chunk[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendIndividualPlayerPhotoChunk( SOLBEZOBufferReader buffer ) {
		int position = buffer.ReadInt32();
		int length = buffer.ReadInt32();
		// The 16-bit prefix sets the size of the receive array. The base call gets position and
		// length unchanged to place the slice.
		int chunk_Length = buffer.ReadUInt16();
		// A zero count allocates an empty array and skips the loop, so base still gets a non-null
		// array.
		byte[] chunk = new byte[chunk_Length];

		for( int i = 0; i < chunk_Length; ++i ) {
			chunk[i] = buffer.ReadByte();
		}

		base.SOLBEZOCallSendIndividualPlayerPhotoChunk( position, length, chunk );
	}

	public override void SOLBEZOCallReadyToReceiveNextPlayer() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallReadyToReceiveNextPlayer.
		buffer.Write( (short)76 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallReadyToReceiveNextPlayer( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallReadyToReceiveNextPlayer();
	}

	public override void SOLBEZOCallAllPlayerDataSent() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; it carries no count or checksum of the player data that was sent.
		buffer.Write( (short)77 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallAllPlayerDataSent( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallAllPlayerDataSent();
	}

	public override void SOLBEZOCallSendPlayerDataReceived( GameMode gameMode ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)78 );
		// Carries the mode as Int32, the same layout as id 73.
		buffer.Write( (int)gameMode );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendPlayerDataReceived( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallSendPlayerDataReceived( gameMode );
	}

	public override void SOLBEZOCallReadyForNextTriviaPackEntry() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallReadyForNextTriviaPackEntry.
		buffer.Write( (short)79 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallReadyForNextTriviaPackEntry( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallReadyForNextTriviaPackEntry();
	}

	public override void SOLBEZOCallSyncSyncGameplayTestModeSettings( GameplayTestMode gameplayTestMode, bool[] includedSteps ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)80 );
		buffer.Write( (int)gameplayTestMode );
		// The step flags are sent as a 16-bit count followed by one bool per step.
		buffer.Write( (short)includedSteps.Length );

		for( int i = 0; i < includedSteps.Length; ++i ) {
			buffer.Write( includedSteps[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncSyncGameplayTestModeSettings( SOLBEZOBufferReader buffer ) {
		GameplayTestMode gameplayTestMode = (GameplayTestMode)buffer.ReadInt32();
		// The unsigned 16-bit value is widened to int, so the array size is never negative.
		int includedSteps_Length = buffer.ReadUInt16();
		bool[] includedSteps = new bool[includedSteps_Length];

		for( int i = 0; i < includedSteps_Length; ++i ) {
			// One ReadBoolean per step matches the one Write per step on the sender.
			includedSteps[i] = buffer.ReadBoolean();
		}

		base.SOLBEZOCallSyncSyncGameplayTestModeSettings( gameplayTestMode, includedSteps );
	}

	public override void SOLBEZOCallSyncPlayableWorkingContentSettings( bool playableWorkingContent, bool[] includedSteps ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)81 );
		// Here the mode flag comes before the count prefix, where id 80 sends an enum Int32 first;
		// the step list after it has the same layout.
		buffer.Write( playableWorkingContent );
		buffer.Write( (short)includedSteps.Length );

		for( int i = 0; i < includedSteps.Length; ++i ) {
			buffer.Write( includedSteps[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncPlayableWorkingContentSettings( SOLBEZOBufferReader buffer ) {
		bool playableWorkingContent = buffer.ReadBoolean();
		int includedSteps_Length = buffer.ReadUInt16();
		bool[] includedSteps = new bool[includedSteps_Length];

		for( int i = 0; i < includedSteps_Length; ++i ) {
			// The bools are read in the order the sender's loop wrote them, so step indices match
			// on both phones.
			includedSteps[i] = buffer.ReadBoolean();
		}

		base.SOLBEZOCallSyncPlayableWorkingContentSettings( playableWorkingContent, includedSteps );
	}
	public override void SOLBEZOCallSendReceiptOfImage() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only receipt with no payload.
		buffer.Write( (short)82 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendReceiptOfImage( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSendReceiptOfImage();
	}

	public override void SOLBEZOCallCreateTempPlayer( GameMode gameMode, int playerID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)83 );
		// Mode and player id, the same layout as ids 28 and 29.
		buffer.Write( (int)gameMode );
		buffer.Write( playerID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallCreateTempPlayer( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		int playerID = buffer.ReadInt32();

		base.SOLBEZOCallCreateTempPlayer( gameMode, playerID );
	}

	/// <summary>
	/// The image dimensions are sent before any SOLBEZOCallSendImageChunk. The receiver gets them ahead
	/// of the chunk data.
	/// </summary>
	public override void SOLBEZOCallPrepareForNewChunkedImage( int width, int height ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)84 );
		// Width first, then height, both as Int32.
		buffer.Write( width );
		buffer.Write( height );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPrepareForNewChunkedImage( SOLBEZOBufferReader buffer ) {
		int width = buffer.ReadInt32();
		// Height is the second Int32, read in the position the sender wrote it.
		int height = buffer.ReadInt32();

		base.SOLBEZOCallPrepareForNewChunkedImage( width, height );
	}

	public override void SOLBEZOCallSendImageTimeTaken( long timeTakenBinary ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)85 );
		// Same 64-bit layout as id 71's time field, but with no mode ahead of it.
		buffer.Write( timeTakenBinary );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendImageTimeTaken( SOLBEZOBufferReader buffer ) {
		long timeTakenBinary = buffer.ReadInt64();

		base.SOLBEZOCallSendImageTimeTaken( timeTakenBinary );
	}

	/// <summary>
	/// Same layout as SOLBEZOCallSendIndividualPlayerPhotoChunk, but under id 86.
	/// </summary>
	public override void SOLBEZOCallSendImageChunk( int position, int length, byte[] chunk ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)86 );
		buffer.Write( position );
		buffer.Write( length );
		// The (short) cast of the length is read back as UInt16 on the other phone.
		buffer.Write( (short)chunk.Length );

		for( int i = 0; i < chunk.Length; ++i ) {
			buffer.Write( chunk[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendImageChunk( SOLBEZOBufferReader buffer ) {
		int position = buffer.ReadInt32();
		int length = buffer.ReadInt32();
		// The same decode steps as CmdSOLBEZOCallSendIndividualPlayerPhotoChunk; only the base
		// method called at the end differs.
		int chunk_Length = buffer.ReadUInt16();
		byte[] chunk = new byte[chunk_Length];

		for( int i = 0; i < chunk_Length; ++i ) {
			chunk[i] = buffer.ReadByte();
		}

		base.SOLBEZOCallSendImageChunk( position, length, chunk );
	}

	/// <summary>
	/// Same layout as SOLBEZOCallSendImageChunk, but under id 87, so the receiver can tell the two
	/// kinds of chunk apart.
	/// </summary>
	public override void SOLBEZOCallSendSmallImageChunk( int position, int length, byte[] chunk ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)87 );
		buffer.Write( position );
		buffer.Write( length );
		// As for id 86, the 16-bit count sits between the two Int32 values and the raw bytes.
		buffer.Write( (short)chunk.Length );

		for( int i = 0; i < chunk.Length; ++i ) {
			buffer.Write( chunk[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSendSmallImageChunk( SOLBEZOBufferReader buffer ) {
		int position = buffer.ReadInt32();
		int length = buffer.ReadInt32();
		// The count is read unsigned, so the receive array size stays between 0 and 65535.
		int chunk_Length = buffer.ReadUInt16();
		byte[] chunk = new byte[chunk_Length];

		for( int i = 0; i < chunk_Length; ++i ) {
			chunk[i] = buffer.ReadByte();
		}

		base.SOLBEZOCallSendSmallImageChunk( position, length, chunk );
	}

	public override void SOLBEZOCallConfirmNewPlayer( GameMode gameMode, bool isActive ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)88 );
		// The mode goes out as Int32, then the active flag.
		buffer.Write( (int)gameMode );
		buffer.Write( isActive );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallConfirmNewPlayer( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		bool isActive = buffer.ReadBoolean();

		base.SOLBEZOCallConfirmNewPlayer( gameMode, isActive );
	}

	public override void SOLBEZOCallSaveRetakenPhoto( bool setActive ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)89 );
		// The bool is the whole payload after id 89.
		buffer.Write( setActive );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSaveRetakenPhoto( SOLBEZOBufferReader buffer ) {
		bool setActive = buffer.ReadBoolean();

		base.SOLBEZOCallSaveRetakenPhoto( setActive );
	}

	public override void SOLBEZOCallClearAllPlayers( GameMode gameMode, bool manualResetWhileConnected ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)90 );
		// The mode comes first, then the manual-reset flag; both reach base on the other phone
		// unchanged.
		buffer.Write( (int)gameMode );
		buffer.Write( manualResetWhileConnected );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallClearAllPlayers( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();
		bool manualResetWhileConnected = buffer.ReadBoolean();

		base.SOLBEZOCallClearAllPlayers( gameMode, manualResetWhileConnected );
	}

	public override void SOLBEZOCallClearTempPlayerData() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallClearTempPlayerData.
		buffer.Write( (short)91 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallClearTempPlayerData( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallClearTempPlayerData();
	}

	public override void SOLBEZOCallSerializeActivePlayer( GameMode gameMode ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)92 );
		// One GameMode as Int32, like ids 73 and 78.
		buffer.Write( (int)gameMode );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSerializeActivePlayer( SOLBEZOBufferReader buffer ) {
		GameMode gameMode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallSerializeActivePlayer( gameMode );
	}

	public override void SOLBEZOCallIncrementStickerRewardProgressBar( int roundScore, int tierScore, float incrementTime ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)93 );
		// Two Int32 scores, then the float increment time; the receiver reads them in the same
		// order.
		buffer.Write( roundScore );
		buffer.Write( tierScore );
		buffer.Write( incrementTime );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallIncrementStickerRewardProgressBar( SOLBEZOBufferReader buffer ) {
		int roundScore = buffer.ReadInt32();
		int tierScore = buffer.ReadInt32();
		// The float is read last, after both Int32 scores.
		float incrementTime = buffer.ReadSingle();

		base.SOLBEZOCallIncrementStickerRewardProgressBar( roundScore, tierScore, incrementTime );
	}

	public override void SOLBEZOCallPlayProgressBarRewardAnimation() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 94 and 95 carry no payload and differ only in the id.
		buffer.Write( (short)94 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPlayProgressBarRewardAnimation( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPlayProgressBarRewardAnimation();
	}

	public override void SOLBEZOCallPlayGetRewardAnimation() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)95 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPlayGetRewardAnimation( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPlayGetRewardAnimation();
	}

	public override void SOLBEZOCallRevealStickerRewards( int[] stickerIDs, int rewardListID ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)96 );
		// The sticker ids are sent as a 16-bit count followed by Int32 values. rewardListID comes
		// after the list.
		buffer.Write( (short)stickerIDs.Length );

		// Each sticker id goes out as a full Int32, one per loop pass, after the 16-bit count.
		for( int i = 0; i < stickerIDs.Length; ++i ) {
			buffer.Write( stickerIDs[i] );
		}

		buffer.Write( rewardListID );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallRevealStickerRewards( SOLBEZOBufferReader buffer ) {
		int stickerIDs_Length = buffer.ReadUInt16();
		// A zero count gives an empty int array, and rewardListID is still read after it.
		int[] stickerIDs = new int[stickerIDs_Length];

		for( int i = 0; i < stickerIDs_Length; ++i ) {
			stickerIDs[i] = buffer.ReadInt32();
		}

		// This can only be read once the loop has consumed every sticker id, because the writer
		// put it after the list.
		int rewardListID = buffer.ReadInt32();

		base.SOLBEZOCallRevealStickerRewards( stickerIDs, rewardListID );
	}

	public override void SOLBEZOCallRewardSelected( int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)97 );
		// Three Int32 values in order: button index, sticker id, tier index. All have the same
		// type, so only their order keeps them apart.
		buffer.Write( selectedButtonIndex );
		buffer.Write( selectedStickerID );
		buffer.Write( newRewardTierIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallRewardSelected( SOLBEZOBufferReader buffer ) {
		int selectedButtonIndex = buffer.ReadInt32();
		int selectedStickerID = buffer.ReadInt32();
		int newRewardTierIndex = buffer.ReadInt32();

		base.SOLBEZOCallRewardSelected( selectedButtonIndex, selectedStickerID, newRewardTierIndex );
	}

	/// <summary>
	/// The audio and media toggles go through the same relay. The receiving phone applies them
	/// through the base setters.
	/// </summary>
	public override void SetMusicEnabled( bool value ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)98 );
		// A single bool follows id 98.
		buffer.Write( value );

		SendNetworkCall( buffer, true );
	}

	public void CmdSetMusicEnabled( SOLBEZOBufferReader buffer ) {
		bool value = buffer.ReadBoolean();

		// The value goes to base.SetMusicEnabled on the receiving phone, not back through this
		// override.
		base.SetMusicEnabled( value );
	}

	public override void SetSfxEnabled( bool value ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)99 );
		// A single bool follows id 99.
		buffer.Write( value );

		SendNetworkCall( buffer, true );
	}

	public void CmdSetSfxEnabled( SOLBEZOBufferReader buffer ) {
		bool value = buffer.ReadBoolean();

		base.SetSfxEnabled( value );
	}

	public override void SetGiphyEnabled( bool value ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)100 );
		// A single bool follows id 100; CmdSetGiphyEnabled reads it back and passes it to base.
		buffer.Write( value );

		SendNetworkCall( buffer, true );
	}

	public void CmdSetGiphyEnabled( SOLBEZOBufferReader buffer ) {
		bool value = buffer.ReadBoolean();

		base.SetGiphyEnabled( value );
	}

	public override void SOLBEZOCallPushGameStateChooseModePopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 101 and 102 carry no payload.
		buffer.Write( (short)101 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStateChooseModePopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStateChooseModePopup();
	}

	public override void SOLBEZOCallResetMode() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)102 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallResetMode( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallResetMode();
	}

	public override void SOLBEZOCallSetGameStateTyperTeamSetup( TeamId teamIdA, TeamId teamIdB ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)103 );
		// Team ids travel as Int32 in A-then-B order, and the reader keeps that order.
		buffer.Write( (int)teamIdA );
		buffer.Write( (int)teamIdB );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateTyperTeamSetup( SOLBEZOBufferReader buffer ) {
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallSetGameStateTyperTeamSetup( teamIdA, teamIdB );
	}

	public override void SOLBEZOCallSetGameStateGuesserTeamSetup( TeamId teamIdA, TeamId teamIdB ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)104 );
		// The same A-then-B layout as id 103.
		buffer.Write( (int)teamIdA );
		buffer.Write( (int)teamIdB );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateGuesserTeamSetup( SOLBEZOBufferReader buffer ) {
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallSetGameStateGuesserTeamSetup( teamIdA, teamIdB );
	}

	public override void SOLBEZOCallChangeTeamChoice( bool isTeamA, TeamId teamId ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)105 );
		// The bool is written before the team id here, the reverse of the enum-first order used by
		// ids 88 and 90.
		buffer.Write( isTeamA );
		buffer.Write( (int)teamId );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallChangeTeamChoice( SOLBEZOBufferReader buffer ) {
		bool isTeamA = buffer.ReadBoolean();
		// The TeamId is read second, after the bool, matching the sender.
		TeamId teamId = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallChangeTeamChoice( isTeamA, teamId );
	}

	public override void SOLBEZOCallSetTeams( TeamId teamIdA, TeamId teamIdB ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)106 );
		// Ids 103, 104, 106 and 108 share this two-TeamId layout.
		buffer.Write( (int)teamIdA );
		buffer.Write( (int)teamIdB );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetTeams( SOLBEZOBufferReader buffer ) {
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallSetTeams( teamIdA, teamIdB );
	}

	public override void SOLBEZOCallDoWheelSequence() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallDoWheelSequence.
		buffer.Write( (short)107 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallDoWheelSequence( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallDoWheelSequence();
	}

	public override void SOLBEZOCallConfirmTeamOrderAndSetToNextScreen( TeamId teamIdA, TeamId teamIdB ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)108 );
		buffer.Write( (int)teamIdA );
		// Team B is written last, matching the reads in
		// CmdSOLBEZOCallConfirmTeamOrderAndSetToNextScreen.
		buffer.Write( (int)teamIdB );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallConfirmTeamOrderAndSetToNextScreen( SOLBEZOBufferReader buffer ) {
		TeamId teamIdA = (TeamId)buffer.ReadInt32();
		TeamId teamIdB = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallConfirmTeamOrderAndSetToNextScreen( teamIdA, teamIdB );
	}

	public override void SOLBEZOCallSetGameStatePassPhone( TeamId teamId ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)109 );
		// A single TeamId as Int32 is the whole payload.
		buffer.Write( (int)teamId );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePassPhone( SOLBEZOBufferReader buffer ) {
		TeamId teamId = (TeamId)buffer.ReadInt32();

		base.SOLBEZOCallSetGameStatePassPhone( teamId );
	}

	public override void SOLBEZOCallSetCurrentTeamRoundScore( int score ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)110 );
		// One Int32 score is the whole payload.
		buffer.Write( score );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCurrentTeamRoundScore( SOLBEZOBufferReader buffer ) {
		int score = buffer.ReadInt32();

		base.SOLBEZOCallSetCurrentTeamRoundScore( score );
	}

	public override void SOLBEZOCallSetCurrenTeamIndex( TeamIndex teamIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)111 );
		// TeamIndex is a separate enum from TeamId but travels the same way, as Int32.
		buffer.Write( (int)teamIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCurrenTeamIndex( SOLBEZOBufferReader buffer ) {
		TeamIndex teamIndex = (TeamIndex)buffer.ReadInt32();

		base.SOLBEZOCallSetCurrenTeamIndex( teamIndex );
	}

	public override void SOLBEZOCallSetCurrentRoundIndex( int roundIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)112 );
		// The round index is sent as a plain Int32.
		buffer.Write( roundIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCurrentRoundIndex( SOLBEZOBufferReader buffer ) {
		int roundIndex = buffer.ReadInt32();

		base.SOLBEZOCallSetCurrentRoundIndex( roundIndex );
	}

	public override void SOLBEZOCallSetWhoseTurnToChoosePack( TeamIndex teamIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)113 );
		// Another TeamIndex as Int32, under id 113.
		buffer.Write( (int)teamIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetWhoseTurnToChoosePack( SOLBEZOBufferReader buffer ) {
		TeamIndex teamIndex = (TeamIndex)buffer.ReadInt32();

		base.SOLBEZOCallSetWhoseTurnToChoosePack( teamIndex );
	}

	public override void SOLBEZOCallSetMatchScores( CompetitiveModeScoreData matchScores ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)114 );
		// The score data uses the shared serializer. The reader must be
		// ReadCompetitiveModeScoreData.
		SOLBEZOSerializationMethods.Write( buffer, matchScores );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetMatchScores( SOLBEZOBufferReader buffer ) {
		// The whole payload is the score data, decoded by the reader that matches the Write
		// overload.
		CompetitiveModeScoreData matchScores = SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData( buffer );

		base.SOLBEZOCallSetMatchScores( matchScores );
	}

	public override void SOLBEZOCallResetCompetitiveModeData() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 115 to 117 carry no payload.
		buffer.Write( (short)115 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallResetCompetitiveModeData( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallResetCompetitiveModeData();
	}

	public override void SOLBEZOCallSetGameStateRoundOver() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)116 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateRoundOver( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateRoundOver();
	}

	public override void SOLBEZOCallSetGameStatePlayAgain() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)117 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePlayAgain( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStatePlayAgain();
	}

	public override void SOLBEZOCallSetCurrentMode( GameMode mode ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)118 );
		// The mode travels as Int32, as every GameMode field in this class does.
		buffer.Write( (int)mode );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCurrentMode( SOLBEZOBufferReader buffer ) {
		GameMode mode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallSetCurrentMode( mode );
	}

	public override void SOLBEZOCallSetGameStateWatchOtherScreen() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)119 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateWatchOtherScreen( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStateWatchOtherScreen();
	}

	public override void SOLBEZOCallSetGameStateModeSplash( GameMode mode ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)120 );
		// The same single-GameMode layout as id 118, but under id 120.
		buffer.Write( (int)mode );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStateModeSplash( SOLBEZOBufferReader buffer ) {
		GameMode mode = (GameMode)buffer.ReadInt32();

		base.SOLBEZOCallSetGameStateModeSplash( mode );
	}

	public override void SOLBEZOCallDoReconstructionCompetitiveMode() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls base.SOLBEZOCallDoReconstructionCompetitiveMode.
		buffer.Write( (short)121 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallDoReconstructionCompetitiveMode( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallDoReconstructionCompetitiveMode();
	}


	public override void SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave( CompetitiveModeScreen screen ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)122 );
		// CompetitiveModeScreen travels as Int32, so both phones need the same numbering for that
		// enum.
		buffer.Write( (int)screen );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave( SOLBEZOBufferReader buffer ) {
		CompetitiveModeScreen screen = (CompetitiveModeScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave( screen );
	}

	public override void SOLBEZOCallSetCasualModeReconstructionScreen( CasualModeReconstructionScreen screen ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)123 );
		// CasualModeReconstructionScreen is a different enum from id 122's, and both phones must
		// agree on its numbering too.
		buffer.Write( (int)screen );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetCasualModeReconstructionScreen( SOLBEZOBufferReader buffer ) {
		CasualModeReconstructionScreen screen = (CasualModeReconstructionScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetCasualModeReconstructionScreen( screen );
	}

	public override void SOLBEZOCallSetRoundEndData( CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)124 );
		// The match scores come first, then the round index and two enums as Int32.
		SOLBEZOSerializationMethods.Write( buffer, matchScores );
		buffer.Write( currentRoundIndex );
		buffer.Write( (int)whoseTurnToChoosePack );
		buffer.Write( (int)nextScreen );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetRoundEndData( SOLBEZOBufferReader buffer ) {
		CompetitiveModeScoreData matchScores = SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData( buffer );
		int currentRoundIndex = buffer.ReadInt32();
		// Two enum reads in a row, TeamIndex then CompetitiveModeScreen. Both are Int32, so a
		// swapped order would not fail; each number would just be cast to the wrong enum.
		TeamIndex whoseTurnToChoosePack = (TeamIndex)buffer.ReadInt32();
		CompetitiveModeScreen nextScreen = (CompetitiveModeScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetRoundEndData( matchScores, currentRoundIndex, whoseTurnToChoosePack, nextScreen );
	}

	public override void SOLBEZOCallSetGameOverData( CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)125 );
		// The same score serializer as ids 114 and 124, followed by the next screen as Int32.
		SOLBEZOSerializationMethods.Write( buffer, matchScores );
		buffer.Write( (int)nextScreen );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameOverData( SOLBEZOBufferReader buffer ) {
		CompetitiveModeScoreData matchScores = SOLBEZOSerializationMethods.ReadCompetitiveModeScoreData( buffer );
		// The screen is read only after ReadCompetitiveModeScoreData has consumed the score data.
		CompetitiveModeScreen nextScreen = (CompetitiveModeScreen)buffer.ReadInt32();

		base.SOLBEZOCallSetGameOverData( matchScores, nextScreen );
	}

	public override void SOLBEZOCallSetGameStatePassPurchaseSuccessful() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 126 and 127 carry no payload.
		buffer.Write( (short)126 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetGameStatePassPurchaseSuccessful( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetGameStatePassPurchaseSuccessful();
	}

	public override void SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)127 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput();
	}

	public override void SOLBEZOCallSyncPassInfo( PassType passType, long purchaseDateBinary ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)128 );
		buffer.Write( (int)passType );
		// The purchase date travels as a 64-bit binary value read back with ReadInt64.
		buffer.Write( purchaseDateBinary );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncPassInfo( SOLBEZOBufferReader buffer ) {
		// PassType is read before the date, matching the sender.
		PassType passType = (PassType)buffer.ReadInt32();
		long purchaseDateBinary = buffer.ReadInt64();

		base.SOLBEZOCallSyncPassInfo( passType, purchaseDateBinary );
	}

	public override void SOLBEZOCallSyncWeltafenBannerEnabledOnTyper( bool showWeltafenBanner ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)129 );
		// The bool is the whole payload after id 129.
		buffer.Write( showWeltafenBanner );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncWeltafenBannerEnabledOnTyper( SOLBEZOBufferReader buffer ) {
		bool showWeltafenBanner = buffer.ReadBoolean();

		base.SOLBEZOCallSyncWeltafenBannerEnabledOnTyper( showWeltafenBanner );
	}

	public override void SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Id-only; the receiving phone calls the base setter for the unlocked-packs popup.
		buffer.Write( (short)130 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen();
	}

	public override void SOLBEZOCallTriggerEmojiLauncher( int launcherIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)131 );
		// The launcher index is the only field.
		buffer.Write( launcherIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTriggerEmojiLauncher( SOLBEZOBufferReader buffer ) {
		int launcherIndex = buffer.ReadInt32();

		base.SOLBEZOCallTriggerEmojiLauncher( launcherIndex );
	}

	public override void SOLBEZOCallSpawnBalloon( int balloonFillerIndex, Vector2 balloonPos, int balloonSpriteIndex, int secretEmojiSpriteIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)132 );
		buffer.Write( balloonFillerIndex );
		// Vector2 has its own Write overload on the buffer. The receiver reads it back with
		// ReadUnityEngineVector2 in the same position.
		buffer.Write( balloonPos );
		buffer.Write( balloonSpriteIndex );
		buffer.Write( secretEmojiSpriteIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSpawnBalloon( SOLBEZOBufferReader buffer ) {
		// The filler index is the first Int32 and is read before the vector.
		int balloonFillerIndex = buffer.ReadInt32();
		Vector2 balloonPos = SOLBEZOSerializationMethods.ReadUnityEngineVector2( buffer );
		// The two sprite indices follow the vector in the order they were written.
		int balloonSpriteIndex = buffer.ReadInt32();
		int secretEmojiSpriteIndex = buffer.ReadInt32();

		base.SOLBEZOCallSpawnBalloon( balloonFillerIndex, balloonPos, balloonSpriteIndex, secretEmojiSpriteIndex );
	}

	public override void SOLBEZOCallTapBalloon( int balloonFillerIndex, int balloonIndex ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)133 );
		// Filler index, then balloon index, both Int32.
		buffer.Write( balloonFillerIndex );
		buffer.Write( balloonIndex );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallTapBalloon( SOLBEZOBufferReader buffer ) {
		int balloonFillerIndex = buffer.ReadInt32();
		int balloonIndex = buffer.ReadInt32();

		base.SOLBEZOCallTapBalloon( balloonFillerIndex, balloonIndex );
	}
	public override void SOLBEZOCallPushGameStateUnlockedPackSelect() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 134 to 138 carry no payload.
		buffer.Write( (short)134 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStateUnlockedPackSelect( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStateUnlockedPackSelect();
	}

	public override void SOLBEZOCallPopGameStateUnlockedPackSelect() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)135 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPopGameStateUnlockedPackSelect( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPopGameStateUnlockedPackSelect();
	}

	public override void SOLBEZOCallPushGameStatePassExpirationPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)136 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPushGameStatePassExpirationPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPushGameStatePassExpirationPopup();
	}

	public override void SOLBEZOCallPopGameStatePassExpirationPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)137 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPopGameStatePassExpirationPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallPopGameStatePassExpirationPopup();
	}

	public override void SOLBEZOCallOpenLinkToAppStorePage() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)138 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallOpenLinkToAppStorePage( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallOpenLinkToAppStorePage();
	}

	public override void SOLBEZOCallSetupPassPurchaseStore( bool isStoreAvailable ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)139 );
		// The bool is the whole payload after id 139.
		buffer.Write( isStoreAvailable );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetupPassPurchaseStore( SOLBEZOBufferReader buffer ) {
		bool isStoreAvailable = buffer.ReadBoolean();

		base.SOLBEZOCallSetupPassPurchaseStore( isStoreAvailable );
	}

	public override void SOLBEZOCallSetPassPurchaseButtonsText( string threeDayText, string thirtyDayText, string lifetimeText ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)140 );
		// The three label strings are sent in a fixed order: three-day, thirty-day, then lifetime.
		buffer.Write( threeDayText );
		buffer.Write( thirtyDayText );
		buffer.Write( lifetimeText );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSetPassPurchaseButtonsText( SOLBEZOBufferReader buffer ) {
		// All three are strings, so the reads succeed in any order. Only matching the write order
		// puts each text in the right parameter.
		string threeDayText = buffer.ReadString();
		string thirtyDayText = buffer.ReadString();
		string lifetimeText = buffer.ReadString();

		base.SOLBEZOCallSetPassPurchaseButtonsText( threeDayText, thirtyDayText, lifetimeText );
	}

	public override void SOLBEZOCallHidePassPurchaseButtonsText() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)141 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallHidePassPurchaseButtonsText( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallHidePassPurchaseButtonsText();
	}

	public override void SOLBEZOCallShowVersusChallengeAcceptedPopup( VsGuesserPopupData popupData ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)142 );
		// Popup data uses the shared serializer. Ids 142, 144 and 146 all read it back with
		// ReadVsGuesserPopupData.
		SOLBEZOSerializationMethods.Write( buffer, popupData );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowVersusChallengeAcceptedPopup( SOLBEZOBufferReader buffer ) {
		// The popup data is the whole payload after id 142.
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData( buffer );

		base.SOLBEZOCallShowVersusChallengeAcceptedPopup( popupData );
	}

	public override void SOLBEZOCallHideVersusChallengeAcceptedPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Ids 143 and 145 carry no payload.
		buffer.Write( (short)143 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallHideVersusChallengeAcceptedPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallHideVersusChallengeAcceptedPopup();
	}

	public override void SOLBEZOCallShowVersusChallengeWonPopup( VsGuesserPopupData popupData ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		// Same popup-data layout as id 142.
		buffer.Write( (short)144 );
		SOLBEZOSerializationMethods.Write( buffer, popupData );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallShowVersusChallengeWonPopup( SOLBEZOBufferReader buffer ) {
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData( buffer );

		base.SOLBEZOCallShowVersusChallengeWonPopup( popupData );
	}

	public override void SOLBEZOCallHideVersusChallengeWonPopup() {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)145 );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallHideVersusChallengeWonPopup( SOLBEZOBufferReader buffer ) {
		base.SOLBEZOCallHideVersusChallengeWonPopup();
	}

	public override void SOLBEZOCallPrecacheVersusPrizeImages( VsGuesserPopupData popupData ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)146 );
		// Same popup-data layout again, under id 146.
		SOLBEZOSerializationMethods.Write( buffer, popupData );

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallPrecacheVersusPrizeImages( SOLBEZOBufferReader buffer ) {
		VsGuesserPopupData popupData = SOLBEZOSerializationMethods.ReadVsGuesserPopupData( buffer );

		base.SOLBEZOCallPrecacheVersusPrizeImages( popupData );
	}

	public override void SOLBEZOCallSyncPackUnlocks( int[] unlockedPackIds ) {
		SOLBEZOBufferWriter buffer = new SOLBEZOBufferWriter();
		buffer.Write( (short)147 );
		// The pack ids are sent as a 16-bit count followed by Int32 values. An empty array sends a
		// zero count and no ids.
		buffer.Write( (short)unlockedPackIds.Length );

		// Each pack id is written as one Int32, in array order.
		for( int i = 0; i < unlockedPackIds.Length; ++i ) {
			buffer.Write( unlockedPackIds[i] );
		}

		SendNetworkCall( buffer, true );
	}

	public void CmdSOLBEZOCallSyncPackUnlocks( SOLBEZOBufferReader buffer ) {
		// The count prefix sets the array size. The receiver replaces nothing itself and hands the
		// full list to base.
		int unlockedPackIds_Length = buffer.ReadUInt16();
		int[] unlockedPackIds = new int[unlockedPackIds_Length];

		for( int i = 0; i < unlockedPackIds_Length; ++i ) {
			// One ReadInt32 per id, so the array keeps the sender's order.
			unlockedPackIds[i] = buffer.ReadInt32();
		}

		base.SOLBEZOCallSyncPackUnlocks( unlockedPackIds );
	}
}
