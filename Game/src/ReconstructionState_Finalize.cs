using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Last step: picks the game ID, connection ID, device role and helper, then runs the
/// reconstruction once the other device is ready.
/// </summary>
public class ReconstructionState_Finalize : ReconstructionState
{

	//Stores values for correct flow
	protected bool _processingBothScreensLocally;
	protected ReconstructionHelper _reconstructionHelper;
	protected SOLBEZODeviceRole _deviceRole;

	public ReconstructionState_Finalize(ScreenFlowStateReconstructionPopup reconstructionPopup) : base(
		reconstructionPopup)
	{
		
	}
	
	public override void Enter()
	{
		base.Enter();
        
        // Refreshed first, so the reconstruction below sees the current pack availability.
        PackAvailabilityManager.Singleton().RefreshFreeAndVIPPacks();

		//Detect if we're viewing a Streaming network through both screens
		_processingBothScreensLocally = SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary) != null;
		
		//Process Streaming Network type data if we are viewing both screens locally
		if (_processingBothScreensLocally)
		{
			//Set Casual reconstruction data which was previously processed by SyncReconstructionData_Casual
			ProcessStreamingNetworkTypes();
		}
		
		//if we are not supposed to reconstruct, be sure to clear stale values!
		if (!CasualModeReconstructionManager.Singleton().ShouldReconstruct())
		{
			// Clears stale data and falls back to the suggested role and the other device's ID, so
			// a later flow does not pick up old values.
			if(DebugConfig.Singleton().GetLogReconstructionStateMachine())Debug.Log("SHOULD NOT RECONSTRUCT!");
			CasualModeReconstructionManager.Singleton().ResetReconstructionData();
			CasualModeReconstructionManager.Singleton().SetShouldReconstruct(false);
			CasualModeReconstructionManager.Singleton().SetDeviceRole(_reconstructionPopup.suggestedDeviceRole);
			CasualModeReconstructionManager.Singleton().SetTargetDeviceID(_reconstructionPopup.otherDevice.deviceID);
		}
		
		// Stamps the group time code from the current casual player list, so a later freshness
		// check matches this moment.
		CasualModeReconstructionManager.Singleton().SetGroupDataTimeCode(PlayerDataManager.Singleton().GetLastModifiedSelfiesTime(GameMode.Casual));
		
		//determine which flow we will use via simulating each individual conditional-based step
		bool isCompetitionReconstruction = CompetitiveModeManager.Singleton().ValidForReconstruction() && CompetitiveModeManager.Singleton().GetUnexpectedDisconnect();
		// Read after the reset above, so it reflects any change made there.
		bool isCasualReconstruction = CasualModeReconstructionManager.Singleton().ShouldReconstruct();
		
		GameIDManager.Singleton().LogGameIDInfo(string.Format("My cached Game ID is fresh: {0}\nOther device Game ID is fresh: {1}", _reconstructionPopup.myCachedGameIDIsFresh, _reconstructionPopup.otherDeviceGameIDIsFresh));
		string gameIDToUse;
		bool usingCachedFreshGameID = false;
		if(!_processingBothScreensLocally)
		{
			// When exactly one ID is fresh, the stale one is kept: if mine is fresh and theirs is
			// not, theirs is used. The fresh flag then stays false.
			if (_reconstructionPopup.myCachedGameIDIsFresh != _reconstructionPopup.otherDeviceGameIDIsFresh)//opt for expired GameID merge
			{
				//If my GameID is fresh, use the Other's. If my GameID is not fresh, use mine instead
				if (_reconstructionPopup.myCachedGameIDIsFresh)
				{
					gameIDToUse = _reconstructionPopup.otherDeviceGameID;
				}
				else
				{
					gameIDToUse = _reconstructionPopup.myCachedGameID;
				}
			}
			else//default functionality
			{
				if (_reconstructionPopup.gameIDAction == ScreenFlowStateReconstructionPopup.GameIDAction.UseTheirGameID)
				{
					gameIDToUse = _reconstructionPopup.otherDeviceGameID;
				}
				else
				{
					gameIDToUse = _reconstructionPopup.myCachedGameID;
				}

				// Freshness follows my cached ID only on this path, even when their ID is chosen.
				usingCachedFreshGameID = _reconstructionPopup.myCachedGameIDIsFresh;
			}
		}
		else
		{
			//Special case for devices in Streaming Network that are processing Locally
			gameIDToUse = _reconstructionPopup.myCachedGameID;
			usingCachedFreshGameID = _reconstructionPopup.myCachedGameIDIsFresh;
		}
		
		GameIDManager.Singleton().LogGameIDInfo("Choosing this Game ID: "+gameIDToUse);
		GameIDManager.Singleton().SetGameID(gameIDToUse, sendToAnalytics: true, chosenGameIDIsFresh: usingCachedFreshGameID);
		
		//Adopt incoming Connection ID for remote devices only
		if (!_processingBothScreensLocally)
		{
			if(_reconstructionPopup.gameIDAction == ScreenFlowStateReconstructionPopup.GameIDAction.UseTheirGameID)
			{
				// Only when their game ID was chosen; otherwise our current connection ID stays.
				ConnectionIDManager.Singleton().SetConnectionID(_reconstructionPopup.otherDeviceConnectionID);
			}
		}
		else
		{
			//Force Connection ID random when processing Streaming Networking locally
			ConnectionIDManager.Singleton().GenerateUniqueConnectionID();
		}
		
		// Competitive wins over casual when both apply, because it is checked first.
		if (isCompetitionReconstruction)
		{
			_reconstructionHelper = new ReconstructionHelper_CompetitiveMode();
			_deviceRole = CompetitiveModeManager.Singleton().GetCachedDeviceRole();
		}
		else if (isCasualReconstruction)
		{
			_reconstructionHelper = new ReconstructionHelper_CasualMode();
			_deviceRole = CasualModeReconstructionManager.Singleton().GetDeviceRole();
		}
		else
		{
			//Casual Mode Default
			_reconstructionHelper = new ReconstructionHelper_NoMode();
			_deviceRole = _reconstructionPopup.suggestedDeviceRole;
			
			//Reset showing potential previously-bought Pass packs
			PassManager.Singleton().SetShowUnlockedPacksPopupOnEnterPackSelectScreen(true, false);
			//Also reset whether we've entered the Pack Select screen before, to ensure correct popup shows at correct time
			GlobalDataManager.Singleton().SetHasSeenPackSelectAfterConnecting(false);
		}

		if (!_processingBothScreensLocally)
		{
			//Cover potentially late-answering Other device, listen for it's Ready signal if we didn't get it in time. otherwise continue
			if(_reconstructionPopup.otherDeviceReady) HandleOtherDeviceReady();
			else _reconstructionPopup.OnOtherDeviceReady += HandleOtherDeviceReady;
			
			//If input device, use the other device's answer on whether the typer should see the Weltafen banner
			if (_deviceRole == SOLBEZODeviceRole.Input)
			{
				// The input device takes the banner decision made by the other device from this
				// device's product type.
				VersusHelpers.SetTyperShowingWeltafenBanner(_reconstructionPopup.otherDeviceShouldShowWeltafenBannerAsTyper);
				// The input device confirms ready here; the display answers in HandleOtherDeviceReady.
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SOLBEZOCallSendFinalReconstructionReadyConfirmation();
			}
		}
		else
		{
			//Process both devices as typer since processing locally, no need to communicate
			VersusHelpers.SetTyperShowingWeltafenBanner(VersusHelpers.DetermineShouldShowWeltafenBanner(SOLBEZO.GetConnectedDeviceOption().productType));
			// Runs at once, since there is no other device to wait for.
			HandleOtherDeviceReady();
		}
	}
	
	public override void Exit()
	{
		// Unsubscribing even if never subscribed is harmless for a C# event.
		_reconstructionPopup.OnOtherDeviceReady -= HandleOtherDeviceReady;

		if (UnityEngine.Application.platform == RuntimePlatform.LinuxPlayer && LorriNorBuildSettings.Singleton().linuxBuildIsForX1)
		{
			GeneralConfig.Singleton ().GetBoolPrefInfo (GeneralConfig.EmojiCharadesBoolPref.ComcastX1HasWatchedTutorial).SetValue (true);
		}

		base.Exit();
	}
	
	//================================================
	// Internal Logic Methods
	//================================================
	protected void ProcessStreamingNetworkTypes()
	{
		CasualModeReconstructionScreen screen = CasualModeReconstructionManager.Singleton().GetReconstructionScreen();
		
		//Only reconstruct if there is a screen to reconstruct to
		if (screen != CasualModeReconstructionScreen.None)
		{
			CasualModeReconstructionManager.Singleton().SetShouldReconstruct(true);
		}
		else
		{
			CasualModeReconstructionManager.Singleton().SetShouldReconstruct(false);
		}
	}

	/// <summary>
	/// Runs the chosen helper, syncs settings, then tells the popup the flow is complete; this
	/// order puts settings in place before the rest of the game resumes.
	/// </summary>
	protected void HandleOtherDeviceReady()
	{
		//Notify other device of local device's ready state
		if (_deviceRole == SOLBEZODeviceRole.Display && !_processingBothScreensLocally)
		{
			SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SOLBEZOCallSendFinalReconstructionReadyConfirmation();
		}
		
		//Transition to final Phase
		if(DebugConfig.Singleton().GetLogReconstructionStateMachine())Debug.Log("Do Reconstruction. Device Role: "+_deviceRole+". Display Type: "+_reconstructionPopup.displayType);
		_reconstructionHelper.DoReconstruction(_deviceRole, _reconstructionPopup.displayType);
		
		SyncSettings();
		
		//Notify the rest of game that reconstruction is complete
		_reconstructionPopup.ReconstructionComplete(_deviceRole);
	}
	
	protected void SyncSettings()
	{
		if(_deviceRole == SOLBEZODeviceRole.Input)
		{
			//Typer Sync Settings
			if(DebugConfig.IsDebugMode() && !_processingBothScreensLocally)
			{
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SOLBEZOCallSyncSyncGameplayTestModeSettings(DebugConfig.Singleton().GetGameplayTestMode(), DebugConfig.Singleton().GetIncludedProcessStepsArray());
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SOLBEZOCallSyncPlayableWorkingContentSettings(DebugConfig.Singleton().GetPlayableWorkingContent(), DebugConfig.Singleton().GetIncludedProcessStepsArray());
			}
			if(!_processingBothScreensLocally)
			{
				// Only the input device pushes audio and Giphy settings, and only to a remote
				// display.
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SetMusicEnabled(AudioManager.Singleton().music.IsMusicEnabled());
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SetSfxEnabled(AudioManager.Singleton().IsSfxEnabled());
				SOLBEZONetworkLayer.Doubleton(_reconstructionPopup.displayType).SetGiphyEnabled(GiphyManager.Singleton.IsGiphyEnabled());

				//   WARNING: NO MORE NETWORKED VOLUME CHANGES AFTER THIS POINT:
				//We no longer want the volume settings to update for the typer. It can still be changed on the typer gc.
				AudioManager.Singleton().music.LockTyperMusicWhileConnected();
			}
		}
	}
}
