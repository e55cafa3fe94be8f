/*
 * Runs the handshake that rebuilds a session between this device and a connected one, as a popup
 * state with its own inner chain of ReconstructionState objects. Enter snapshots this device's
 * casual and competitive data and game ID, and creates one sync tracker per game mode. On the
 * primary display it starts the inner chain, and for Airplay or Cast it also adds a matching popup
 * on the secondary display. The Receive and Handle methods store what the other device sends and
 * raise public or tracker actions that inner states can subscribe to. Success ends in
 * ReconstructionComplete; before that, a close press, a disconnect or a version mismatch goes
 * through DoEarlyBailout, which restores the snapshots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ScreenFlowStateReconstructionPopup : ScreenFlowStatePopup
{
   /// <summary>
   /// Every action starts with an empty delegate, so raising one with no subscribers does not
   /// throw.
   /// </summary>
   public Action OnOtherDeviceAppVersionReceived = delegate { };
   public Action OnOtherDeviceFullInfoReceived = delegate { };
   public Action OnOtherDeviceReady = delegate { };
   public Action OnEarlyBailout = delegate { };

   /// <summary>
   /// Stored through SetGameIDAction and read back through gameIDAction; this class only records
   /// the choice.
   /// </summary>
   public enum GameIDAction
   {
      UseMyGameID,
      UseTheirGameID,
   }

   /// <summary>
   /// Selects which SOLBEZO call DoEarlyBailout uses to report the bailout.
   /// </summary>
   protected enum ReconstructionBailoutType
   {
      ManualDisconnect,
      UnexpectedDisconnect,
      MismatchedAppVersion,
   }

   /// <summary>
   /// Tracks progress of one game mode's data exchange. Each flag is set just before its action
   /// fires, so the flag still shows the event happened even if nothing was subscribed at that
   /// moment.
   /// </summary>
   public class ReconstructionCommonSyncTracker
   {
      public bool receivedOtherDeviceReconstructionData = false;
      public bool receivedOtherDeviceGroupLastTimeModified = false;
      public DateTime otherDeviceGroupLastTimeModified;
      public Action OnOtherDeviceReconstructionDataReceived = delegate {};
      public Action OnOtherDeviceGroupLastTimeModifiedReceived = delegate {};

      public bool receivedPlayerData = false;
      public bool playerDataReceivedByOtherDevice = false;
      public Action OnPlayerDataReceived = delegate { };
      public Action OnPlayerDataReceivedByOtherDevice = delegate { };
   }

   protected UIReconstructionFeedbackPopup _reconstructionPopup;
   protected ReconstructionState _activeState;
   protected string _myCompatibilityVersion;
   protected string _otherDeviceCompatibilityVersion;

   protected bool _receivedOtherDeviceInfo;

   /// <summary>
   /// Snapshots taken in Enter; DoEarlyBailout writes them back into the managers.
   /// </summary>
   protected CasualModeReconstructionData.NetworkStruct _myCachedCasualReconstructionData;
   protected CasualModeReconstructionData _otherDeviceCasualReconstructionData;

   protected CompetitiveModeData.NetworkStruct _myCachedCompetitiveModeData;
   protected CompetitiveModeData _otherDeviceCompetitiveModeData;

   protected string _myCachedGameID;
   protected string _otherDeviceGameID;
   protected GameIDAction _gameIDAction;

   /// <summary>
   /// Holds the result of ClearGameIDIfExpired, and like the cached game ID it is set only on the
   /// primary display.
   /// </summary>
   protected bool _myCachedGameIDIsFresh;
   protected bool _otherDeviceGameIDIsFresh;

   protected string _otherDeviceConnectionID;
   /// <summary>
   /// Set in Enter (Input on a primary using Airplay or Cast, Display on a secondary) and
   /// overwritten when casual data arrives from the other device.
   /// </summary>
   protected SOLBEZODeviceRole _suggestedDeviceRole;
   protected bool _otherDeviceShouldShowWeltafenBannerAsTyper;

   protected bool _initiatedConnection;
   protected bool _otherDeviceInitiatedConnection;

   protected SOLBEZODiscoveredDeviceOption _otherDevice;

   protected ScreenFlowStateMismatchedAppVersionPopup _mismatchedAppVersionPopup;

   /// <summary>
   /// Holds exactly the Casual and Competitive trackers created in Enter.
   /// </summary>
   protected Dictionary<GameMode, ReconstructionCommonSyncTracker> _reconstructionSyncTrackers;

   protected bool _otherDeviceReady = false;

   protected bool _bailedOut;
   protected ReconstructionBailoutType _bailoutType;

   /// <summary>
   /// Once true, DoEarlyBailout, HandleReconstructionFailure and HandlePopupClosed stop acting.
   /// </summary>
   protected bool _reconstructionComplete;

   /// <summary>
   /// Keeps one live instance per display; it is set in Enter, cleared in Exit and returned by
   /// Doubleton.
   /// </summary>
   protected static ScreenFlowStateReconstructionPopup _doubletonPrimary;
   protected static ScreenFlowStateReconstructionPopup _doubletonSecondary;

   /// <summary>
   /// initiatedConnection feeds the tie-break in DetermineSuggestedDeviceRole; the secondary popup
   /// pushed from Enter always passes false.
   /// </summary>
   public ScreenFlowStateReconstructionPopup(SOLBEZODiscoveredDeviceOption deviceOption, bool initiatedConnection)
   {
      _otherDevice = deviceOption;
      _initiatedConnection = initiatedConnection;
   }

   public string myCompatibilityVersion
   {
      get
      {
         return _myCompatibilityVersion;
      }
   }

   public string otherDeviceCompatibilityVersion
   {
      get
      {
         return _otherDeviceCompatibilityVersion;
      }
   }

   public bool receivedOtherDeviceInfo
   {
      get
      {
         return _receivedOtherDeviceInfo;
      }
   }

   public CasualModeReconstructionData otherDeviceCasualReconstructionData
   {
      get
      {
         return _otherDeviceCasualReconstructionData;
      }
   }

   public CompetitiveModeData otherDeviceCompetitiveModeData
   {
      get
      {
         return _otherDeviceCompetitiveModeData;
      }
   }

   public string myCachedGameID
   {
      get
      {
         return _myCachedGameID;
      }
   }

   public string otherDeviceGameID
   {
      get
      {
         return _otherDeviceGameID;
      }
   }

   public GameIDAction gameIDAction
   {
      get
      {
         return _gameIDAction;
      }
   }

   public bool myCachedGameIDIsFresh
   {
      get
      {
         return _myCachedGameIDIsFresh;
      }
   }

   public bool otherDeviceGameIDIsFresh
   {
      get
      {
         return _otherDeviceGameIDIsFresh;
      }
   }

   public string otherDeviceConnectionID
   {
      get
      {
         return _otherDeviceConnectionID;
      }
   }

   public SOLBEZODeviceRole suggestedDeviceRole
   {
      get
      {
         return _suggestedDeviceRole;
      }
   }

   public bool otherDeviceShouldShowWeltafenBannerAsTyper
   {
      get
      {
         return _otherDeviceShouldShowWeltafenBannerAsTyper;
      }
   }

   public bool initiatedConnection
   {
      get
      {
         return _initiatedConnection;
      }
   }

   public SOLBEZODiscoveredDeviceOption otherDevice
   {
      get
      {
         return _otherDevice;
      }
   }

   public bool otherDeviceReady
   {
      get
      {
         return _otherDeviceReady;
      }
   }

   public override void Enter()
   {
      _managedScreen = _managedPopup = _reconstructionPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIReconstructionFeedbackPopup>();

      base.Enter();

      // Version, data and game ID are cached before the inner chain starts at the end of Enter, so
      // they describe this device before any reconstruction state runs.
      _myCompatibilityVersion = LorriNorBuildSettings.Singleton().compatibilityVersion;

      _myCachedCasualReconstructionData = CasualModeReconstructionManager.Singleton().GetNetworkSendableData();
      _myCachedCompetitiveModeData = CompetitiveModeManager.Singleton().GetNetworkSendableCompetitiveModeData();

      if(_displayType == SOLBEZODisplayType.Primary)
      {
         // The return of ClearGameIDIfExpired is kept as the freshness flag before GetGameID reads
         // the ID.
         _myCachedGameIDIsFresh = GameIDManager.Singleton().ClearGameIDIfExpired();
         _myCachedGameID = GameIDManager.Singleton().GetGameID(true);
         GameIDManager.Singleton().LogGameIDInfo("My cached Game ID: " + _myCachedGameID);
      }

      // The trackers must exist before the inner chain starts, since every Receive and Handle
      // method looks them up through GetSyncTracker.
      _reconstructionSyncTrackers = new Dictionary<GameMode, ReconstructionCommonSyncTracker>();
      _reconstructionSyncTrackers.Add(GameMode.Casual, new ReconstructionCommonSyncTracker());
      _reconstructionSyncTrackers.Add(GameMode.Competitive, new ReconstructionCommonSyncTracker());

      if(_displayType == SOLBEZODisplayType.Primary)
      {
         _doubletonPrimary = this;
      }
      else
      {
         _doubletonSecondary = this;
      }
		
      if(_displayType == SOLBEZODisplayType.Primary)
      {
         // For Airplay or Cast this device suggests Input and pushes a second reconstruction popup
         // onto the secondary display's state machine, whose own Enter suggests Display.
         if(SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Airplay ||
            SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Cast)
         {
            _suggestedDeviceRole = SOLBEZODeviceRole.Input;
            ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).PushState(new ScreenFlowStateReconstructionPopup(_otherDevice, false));
         }

         SOLBEZO.RespondToReconstructionStarted(); //do this after the pushState above so that we've got _suggestedDeviceRole set
      }
      else if(_displayType == SOLBEZODisplayType.Secondary)
      {
         _suggestedDeviceRole = SOLBEZODeviceRole.Display;
      }
		
      // These handlers are removed again in Exit; the close button handler sits on the popup
      // spawned above.
      SOLBEZO.OnReconstructionFailure += HandleReconstructionFailure;
      _reconstructionPopup.OnCloseButtonPressed += HandleCloseButtonPressed;
      SOLBEZO.OnConnectionFailed += HandleNetworkError;

      // Only the primary runs the inner chain; a secondary instance never gets an active state, so
      // its Update only calls the base.
      if(_displayType == SOLBEZODisplayType.Primary)
      {
         HandleChangeStateEvent(new ReconstructionState_Setup(this));
      }
   }

   /// <summary>
   /// Forwards frame time to the active inner state, which is null on a secondary and after
   /// ShutdownStateMachine.
   /// </summary>
   public override void Update(float deltaTime)
   {
      if(_activeState != null)
      {
         _activeState.Update(deltaTime);
      }

      base.Update(deltaTime);
   }

   /// <summary>
   /// Clears this display's static slot and detaches handlers before shutting down the inner chain;
   /// ShutdownStateMachine does nothing if a bailout has already stopped it.
   /// </summary>
   public override void Exit()
   {
      if(_displayType == SOLBEZODisplayType.Primary)
      {
         _doubletonPrimary = null;
      }
      else
      {
         _doubletonSecondary = null;
      }

      SOLBEZO.OnReconstructionFailure -= HandleReconstructionFailure;
      _reconstructionPopup.OnCloseButtonPressed -= HandleCloseButtonPressed;
      SOLBEZO.OnConnectionFailed -= HandleNetworkError;

      // Set only when a version mismatch was detected. HandleExitMismatchedAppVersionPopup may
      // already have removed the handler, and removing it again has no effect.
      if(_mismatchedAppVersionPopup != null)
      {
         _mismatchedAppVersionPopup.OnExitMismatchedAppVersionAlert -= HandleExitMismatchedAppVersionPopup;
      }

      ShutdownStateMachine();

      base.Exit();
   }

   /// <summary>
   /// Only Casual and Competitive have trackers; any other mode logs an error and gets null.
   /// </summary>
   public ReconstructionCommonSyncTracker GetSyncTracker(GameMode gameMode)
   {
      if(_reconstructionSyncTrackers.ContainsKey(gameMode) == true)
      {
         return _reconstructionSyncTrackers[gameMode];
      }

      Debug.LogError("implemented sync tracker for " + gameMode + " mode yet!");

      return null;
   }

   /// <summary>
   /// Each state gets this method as its change listener and passes the next state to it. The
   /// outgoing state loses the listener before its Exit, and the new state gets it before its
   /// Enter, so a state can request a transition from inside its own Enter.
   /// </summary>
   protected void HandleChangeStateEvent(ReconstructionState state)
   {
      if(_activeState != null)
      {
         _activeState.RemoveChangeStateListener(HandleChangeStateEvent);
         _activeState.Exit();
      }

      _activeState = state;
      _activeState.AddChangeStateListener(HandleChangeStateEvent);
      _activeState.Enter();
   }

   /// <summary>
   /// Stores the version and raises OnOtherDeviceAppVersionReceived; no comparison with
   /// myCompatibilityVersion happens here.
   /// </summary>
   public void ReceiveOtherDeviceAppVersion(string otherDeviceAppVersion)
   {
      _otherDeviceCompatibilityVersion = otherDeviceAppVersion;

      OnOtherDeviceAppVersionReceived();
   }

   public void ReceiveReconstructionOtherDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo)
   {
      _otherDevice.AdoptDeviceInfo(deviceInfo);
      _receivedOtherDeviceInfo = true;

      OnOtherDeviceFullInfoReceived();
   }

   /// <summary>
   /// The other device's initiatedConnection flag is stored before DetermineSuggestedDeviceRole
   /// runs, because its second tie-break reads it.
   /// </summary>
   public void ReceiveOtherDeviceCasualReconstructionData(CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner)
   {
      if(DebugConfig.Singleton().GetLogReconstructionStateMachine() == true)
      {
         CasualModeReconstructionData log = new CasualModeReconstructionData(data);
         log.LogAsReadableString("Received: ");
      }

      _otherDeviceInitiatedConnection = initiatedConnection;

      _otherDeviceCasualReconstructionData = new CasualModeReconstructionData(data);
      _otherDeviceGameID = gameID;
      _otherDeviceGameIDIsFresh = gameIDIsFresh;
      _otherDeviceConnectionID = connectionID;
      _otherDeviceShouldShowWeltafenBannerAsTyper = shouldShowWeltafenBanner;

      // A null result, which comes from equal IDs and equal dominance, falls back to Input.
      SOLBEZODeviceRole? suggestedDeviceRole = DetermineSuggestedDeviceRole();
      if(suggestedDeviceRole.HasValue == false)
      {
         _suggestedDeviceRole = SOLBEZODeviceRole.Input; 
      }
      else
      {
         _suggestedDeviceRole = suggestedDeviceRole.Value;
      }

      GameIDManager.Singleton().LogGameIDInfo("Other device Game ID: " + _otherDeviceGameID);
 
      // The casual tracker is marked last, after every field above is set, so its listeners see
      // the full data.
      ReceiveOtherDeviceReconstructionData(GameMode.Casual);
   }

   /// <summary>
   /// Each device applies these same rules from its own side, so the two answers mirror each other.
   /// Higher inputRoleDominance takes Input: for example, 3 against 1 gives Input here and Display
   /// on the other device.
   /// </summary>
   public SOLBEZODeviceRole? DetermineSuggestedDeviceRole()
   {
      int myDevicePriority = SOLBEZOConfig.Singleton().GetProductCategoryData(SOLBEZO.productCategory).inputRoleDominance;
      int otherDevicePriority = SOLBEZOConfig.Singleton().GetProductCategoryData(_otherDevice.productType).inputRoleDominance;

      //explicit hierarchies/priorities defined in LorriNorNetworkConfig 
      if(myDevicePriority > otherDevicePriority)
      {
         return SOLBEZODeviceRole.Input;
      }
      else if(myDevicePriority < otherDevicePriority)
      {
         return SOLBEZODeviceRole.Display;
      }

      //couldn't decide from priorities / product type, so....

      //if only one of us initiated connection, we'll accept that
      if(_initiatedConnection != _otherDeviceInitiatedConnection)
      {
         // With equal dominance, a lone initiator takes Input and the other device takes Display;
         // if both or neither initiated, the device IDs decide.
         if(_initiatedConnection == true) //they didn't, I did
         {
            return SOLBEZODeviceRole.Input;
         } 
         else //they did, I didn't
         {
            return SOLBEZODeviceRole.Display;
         }
      }

      //still couldn't decide, so let's decide from a property on DeviceHelper that should be consistent...+
      string myDeviceID = DeviceHelper.GetMyDeviceID();
         
      //use the device IDs as tie-breaker tie-breaker for determining which one should take input and which should display
      if(String.Compare(myDeviceID, _otherDevice.deviceID) < 0)
      {
         // The device ID that String.Compare ranks lower takes Input. With IDs "A" and "B", "A"
         // compares less and gets Input, while the other device compares "B" to "A" and gets
         // Display.
         return SOLBEZODeviceRole.Input;
      }
      else if(String.Compare(myDeviceID, _otherDevice.deviceID) > 0)
      {
         return SOLBEZODeviceRole.Display;
      }
      else //wtf, device ids are the same? 
      {
         Debug.LogError("Devices have the SAME device ID and role dominance. Cannot resolve roles!!");

         // Returns null when dominance, initiation and device ID all tie; the caller then falls
         // back to Input.
         return null;
      }
   }

   /// <summary>
   /// Stores the object as given and marks the competitive tracker received.
   /// </summary>
   public void ReceiveOtherDeviceCompetitiveData(CompetitiveModeData data)
   {
      _otherDeviceCompetitiveModeData = data;

      ReceiveOtherDeviceReconstructionData(GameMode.Competitive);
   }

   protected void ReceiveOtherDeviceReconstructionData(GameMode gameMode)
   {
      ReconstructionCommonSyncTracker tracker = GetSyncTracker(gameMode);
      tracker.receivedOtherDeviceReconstructionData = true;
      tracker.OnOtherDeviceReconstructionDataReceived();
   }

   public void ReceiveOtherDeviceLastTimeGroupModifiedBinary(GameMode gameMode, long lastGroupModifiedTimeBinary)
   {
      ReconstructionCommonSyncTracker tracker = GetSyncTracker(gameMode);
      // FromBinary reverses DateTime.ToBinary and keeps the Kind. The time is stored before the
      // flag and the action, so listeners read the new value.
      tracker.otherDeviceGroupLastTimeModified = DateTime.FromBinary(lastGroupModifiedTimeBinary);
      tracker.receivedOtherDeviceGroupLastTimeModified = true;
      tracker.OnOtherDeviceGroupLastTimeModifiedReceived();
   }

   public void ReceiveOtherDeviceReadyConfirmation()
   {
      _otherDeviceReady = true;

      OnOtherDeviceReady();
   }

   /// <summary>
   /// Marks that this device received player data for the mode; PlayerDataReceivedByOtherDevice is
   /// the counterpart for data this device sent.
   /// </summary>
   public void HandlePlayerDataReceived(GameMode gameMode)
   {
      ReconstructionCommonSyncTracker tracker = GetSyncTracker(gameMode);
      tracker.receivedPlayerData = true;
      tracker.OnPlayerDataReceived();
   }

   //this will get fired when a player data packet has been sent AND received at its destination
   public void PlayerDataReceivedByOtherDevice(GameMode gameMode)
   {
      ReconstructionCommonSyncTracker tracker = GetSyncTracker(gameMode);
      tracker.playerDataReceivedByOtherDevice = true;
      tracker.OnPlayerDataReceivedByOtherDevice();
   }

   protected void HandleCloseButtonPressed()
   {
      DoEarlyBailout(ReconstructionBailoutType.ManualDisconnect, SOLBEZONetworkError.ConnectionManuallyCancelled);
   }

   /// <summary>
   /// Fails the popup and, unless the preset says otherwise, pushes the error popup on the primary
   /// machine. This path does not go through DoEarlyBailout, so _bailedOut stays unchanged and
   /// HandlePopupClosed will not restart matchmaking.
   /// </summary>
   protected void HandleNetworkError(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption otherDevice, NetworkErrorPreset error)
   {
      _reconstructionPopup.FailOut();

      if(error.dontShowPopup == false)
      {
         ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).PushState(new ScreenFlowStateNetworkErrorPopup(error));
      }
   }

   public void HandleReconstructionFailure()
   {
      //this event is fired when the other device disconnects
      //if reconstruction is complete and we start a new matchmaking session, this event fires when we enter the matchmaking state
      //because of that, make sure this event is NOT fired after reconstruction is complete

      if(!_reconstructionComplete)
      {
         SOLBEZONetworkError failure = SOLBEZONetworkError.DisconnectDuringReconstruction;

         DoEarlyBailout(ReconstructionBailoutType.UnexpectedDisconnect, failure);
         
         // The popup fails out only after the bailout has restored data and reported the
         // disconnect.
         _reconstructionPopup.FailOut();
      }
   }

   /// <summary>
   /// Bails out first, then pushes the mismatch alert over this state; the reconstruction popup
   /// fails out only once that alert exits.
   /// </summary>
   public void MismatchedAppVersionsDetected()
   {
      DoEarlyBailout(ReconstructionBailoutType.MismatchedAppVersion, SOLBEZONetworkError.MismatchedAppVersion);

      _mismatchedAppVersionPopup = new ScreenFlowStateMismatchedAppVersionPopup(_otherDevice, _otherDeviceCompatibilityVersion);
      _mismatchedAppVersionPopup.OnExitMismatchedAppVersionAlert += HandleExitMismatchedAppVersionPopup;
      screenFlowStateMachine.PushState(_mismatchedAppVersionPopup);
   }

   protected void HandleExitMismatchedAppVersionPopup()
   {
      // Unsubscribes itself so it runs once per alert.
      _mismatchedAppVersionPopup.OnExitMismatchedAppVersionAlert -= HandleExitMismatchedAppVersionPopup;

      _reconstructionPopup.FailOut();
   }

   /// <summary>
   /// Does nothing once reconstruction is complete. Otherwise it marks the bailout and stops the
   /// inner chain so no state keeps acting on the half-finished exchange. It then writes the Enter
   /// snapshots back into CasualModeReconstructionManager and CompetitiveModeManager, reports the
   /// failure to SOLBEZO by bailout type, and finally raises OnEarlyBailout.
   /// </summary>
   protected void DoEarlyBailout(ReconstructionBailoutType bailoutType, SOLBEZONetworkError failureType)
   {
      if(_reconstructionComplete == false)
      {
         _bailedOut = true;
         _bailoutType = bailoutType;     
  
         ShutdownStateMachine();

         CasualModeReconstructionManager.Singleton().SetData(_myCachedCasualReconstructionData);

         // The competitive snapshot is wrapped in a new CompetitiveModeData and set as an
         // override, and the manager then initialises from that override.
         CompetitiveModeManager.Singleton().OverrideCompetitiveModeData(new CompetitiveModeData(_myCachedCompetitiveModeData));
         CompetitiveModeManager.Singleton().InitializeDataFromExternalOverride();
 
         if(bailoutType == ReconstructionBailoutType.ManualDisconnect)
         {
            SOLBEZO.ReconstructionEarlyBailout(failureType);
         }
         else if(bailoutType == ReconstructionBailoutType.UnexpectedDisconnect)
         {
            // An unexpected disconnect is reported as a network error naming the other device,
            // while manual and mismatch bailouts both use ReconstructionEarlyBailout.
            SOLBEZO.HandleNetworkError(_otherDevice, failureType);
         }
         else if(bailoutType == ReconstructionBailoutType.MismatchedAppVersion)
         {
            SOLBEZO.ReconstructionEarlyBailout(failureType);
         }
         else
         {
            Debug.LogError(bailoutType.ToString() + " is not handled yet! Need to support this");
         }

         OnEarlyBailout();
      }
   }

   /// <summary>
   /// Nulling the active state stops Update from forwarding to it and makes a second call a no-op.
   /// </summary>
   protected void ShutdownStateMachine()
   {
      if(_activeState != null)
      {
         _activeState.RemoveChangeStateListener(HandleChangeStateEvent);
         _activeState.Exit();
         _activeState = null;
      }
   }

   /// <summary>
   /// Before completion, a bailed-out popup reopens matchmaking over all supported connection types
   /// and then closes normally. After completion the base close handling is not run here.
   /// </summary>
   protected override void HandlePopupClosed()
   {
      if(_reconstructionComplete == false)
      {
         if(_bailedOut == true)
         {
            SOLBEZO.SetNeededConnectionTypesToAllSupported();

            SOLBEZO.StartMatchmaking();
         }
         base.HandlePopupClosed();
      }
   }

   /// <summary>
   /// Plays the connection sound and passes the settled role to SOLBEZO; from then on the bailout
   /// and failure paths are inert.
   /// </summary>
   public void ReconstructionComplete(SOLBEZODeviceRole finalizedDeviceRole)
   {
      AudioManager.Singleton().nonGameplay.ConnectionSuccessful();

      // Set before notifying SOLBEZO so a failure event raised during that call is already ignored.
      _reconstructionComplete = true;
      SOLBEZO.ReconstructionComplete(finalizedDeviceRole);
   }

   /// <summary>
   /// Only records the action for readers of gameIDAction.
   /// </summary>
   public void SetGameIDAction(GameIDAction action)
   {
      _gameIDAction = action;
   }

   /// <summary>
   /// Returns the live instance for a display, or null if none has entered or it has exited; any
   /// display type other than Primary reads the secondary slot.
   /// </summary>
   public static ScreenFlowStateReconstructionPopup Doubleton(SOLBEZODisplayType myDisplayType)
   {
      return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
   }
}
