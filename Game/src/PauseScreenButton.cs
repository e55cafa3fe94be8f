/*
 * Provides the pause-menu button widget and the click handlers it exposes. Initialize first takes
 * the per-screen availability from the base class, then applies the serialized flags: some only
 * clear _available (greyed), others deactivate the whole object, and a networked display-device
 * check can override both. Most handlers push a ScreenFlowStateAlertPopup whose OK callback runs a
 * matching ...OKSelected method. These methods change local state on _stateMachine and, when a
 * network layer is active, send a matching call through SOLBEZONetworkLayer. RestorePurchases
 * stores the pass type before restoring, so that HandleRestorePurchasesResult can tell whether the
 * restore changed it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using System.Linq;
using TMPro;
using Photon.Realtime;
using UnityEngine.Purchasing;

public class PauseScreenButton : PauseScreenWidget
{
	[Header("References")]
	[SerializeField]
	protected NavigationButton _buttonObject;

	[Header("Settings")]
	[SerializeField]
	protected bool _turnOffForCasualMode = false;
	[SerializeField]
	protected bool _turnOffForCompetitiveMode = false;
	[SerializeField]
	protected bool _turnOffIfCompetitiveModeNotAvailable = false;
	[SerializeField]
	protected bool _turnOffOnAndroid = false;
	[SerializeField]
	protected bool _greyIfInCompetitiveMode = false;
	[SerializeField]
	protected bool _greyIfNoCasualModeData = false;
	[SerializeField]
	protected bool _greyIfNoCompetitiveModeData = false;
	[SerializeField]
	protected string _replacementTextIfCompetitiveModeNotAvailable = string.Empty;
	[SerializeField]
	protected bool _replaceWithTextOnAppleTV = false;
	[SerializeField]
	protected GameObject _appleTVTextObject = null;
	[SerializeField]
	protected bool _requireOnGuesserMenu = false;
	[SerializeField]
	protected bool _onlyOnPersonalComputer = false;
	/// <summary>
	/// Applied to the target graphic when the button stays active but ends up unavailable.
	/// </summary>
	[SerializeField]
	protected Color32 _grayedColor = new Color32(229, 229, 229, 255);

	/// <summary>
	/// Set by RestorePurchases to the pass type of the last active product, or None, and compared
	/// in HandleRestorePurchasesResult to decide whether to sync and refresh screens.
	/// </summary>
	protected PassType _activePassBeforeRestorePurchase;

	/// <summary>
	/// Set only in the set-top-box branch of Initialize and read at its end to show
	/// _appleTVTextObject.
	/// </summary>
	protected bool _shouldShowAppleTVText = false;

	public NavigationButton buttonObject
	{
		get { return _buttonObject; }
	}

	#region Initialization
	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		// The base call sets _available from the screen table and may call SetUnavailable, which
		// here hides only the inner button.
		base.Initialize(pauseMenu, displayType);

		// These grey checks only ever clear _available, so they cannot make available a button
		// that the base class marked unavailable.
		if (_greyIfInCompetitiveMode && ModeManager.Singleton().IsCompetitiveMode())
		{
			_available = false;
		}

		if (_greyIfNoCasualModeData && PlayerDataManager.Singleton().GetPlayerCount(GameMode.Casual) <= 0)
		{
			_available = false;
		}

		if (_greyIfNoCompetitiveModeData && !CompetitiveModeManager.Singleton().ValidForReconstruction())
		{
			_available = false;
		}

		// The turn-off checks deactivate the whole object, so the styling block below is skipped
		// through the activeInHierarchy test.
		if (_turnOffForCasualMode && ModeManager.Singleton().IsCasualMode())
		{
			gameObject.SetActive(false);
		}

		if (_turnOffForCompetitiveMode && ModeManager.Singleton().IsCompetitiveMode())
		{
			gameObject.SetActive(false);
		}

		if (_turnOffIfCompetitiveModeNotAvailable && !GeneralConfig.Singleton().competitiveModeAvailable)
		{
			gameObject.SetActive(false);
		}

		if (_turnOffOnAndroid && SOLBEZO.IsAndroid(SOLBEZO.GetProductCategory()))
		{
			gameObject.SetActive(false);
		}

		// An empty replacement string means the label is never changed.
		if (_replacementTextIfCompetitiveModeNotAvailable != string.Empty && !GeneralConfig.Singleton().competitiveModeAvailable)
		{
			TextMeshProUGUI button_text = GetComponentInChildren<TextMeshProUGUI>();
			if (button_text != null)
			{
				button_text.text = _replacementTextIfCompetitiveModeNotAvailable;
			}
		}

		// On a networked display device with no local secondary display this check overrides
		// everything above: with _requireOnGuesserMenu the button is forced available and active
		// even if it was greyed or turned off, otherwise it is hidden.
		if (SOLBEZO.IsNetworkLayerActive() && !SOLBEZO.HasLocalSecondaryDisplay() && ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Display)
		{
			if (_requireOnGuesserMenu)
			{
				_available = true;
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		// This runs after the display-role override, so it can still hide a button that the
		// override forced on.
		if (_onlyOnPersonalComputer && SOLBEZO.GetProductCategory() != SOLBEZOProductCategory.PersonalComputer)
		{
			gameObject.SetActive(false);
		}

		if (gameObject.activeInHierarchy)
		{
			if (!_available)
			{
				// On a set-top box the button stays interactable, but replacing onClick with an
				// empty event drops all of its listeners, so a click does nothing.
				if (SOLBEZO.IsSetTopBox())
				{
					_buttonObject.onClick = new Button.ButtonClickedEvent();
				}
				else
				{
					_buttonObject.interactable = false;
				}
				_buttonObject.targetGraphic.color = _grayedColor;
			}

			if (_replaceWithTextOnAppleTV)
			{
				if (SOLBEZO.productCategory == SOLBEZOProductCategory.SetTopBox)
				{
					_shouldShowAppleTVText = true;
					_buttonObject.SetActive(false);
				}
				else
				{
					_appleTVTextObject.SetActive(false);
					_buttonObject.SetActive(true);
				}
			}
		}
		else if (_appleTVTextObject != null)
		{
			_appleTVTextObject.SetActive(false);
		}

		// This stays after the block above, so the text appears only when the set-top-box branch
		// ran while the object was active.
		if (_shouldShowAppleTVText)
		{
			_appleTVTextObject.SetActive(true);
		}
	}

	/// <summary>
	/// Unlike the base version, this hides only the inner button and leaves this object active, so
	/// the rest of Initialize still runs.
	/// </summary>
	protected override void SetUnavailable()
	{
		_buttonObject.SetActive(false);
	}
	#endregion // Initialization

	#region Button Actions
	public void GoToDisconnectedStoreScreen()
	{
		_stateMachine.SetState(new ScreenFlowStatePackSelect());
	}

	public void GoToMainMenu()
	{
		_stateMachine.SetState(new ScreenFlowStateConnection());
	}

	/// <summary>
	/// The remote device is told about player select before the local state machine moves there.
	/// </summary>
	public void GoToPlayerSelect()
	{
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePlayerSelect();
		_stateMachine.SetState(ScreenFlowStateHelper.GetPlayerSelectState(_stateMachine.deviceRole));
	}

	/// <summary>
	/// All the alert popups here share one pattern: a PauseScreenConfig entry, an OK callback and
	/// the remaining arguments fixed to false, null, false.
	/// </summary>
	public void OpenPopupExitCompetitiveMode()
	{
		_stateMachine.PushState(new ScreenFlowStateAlertPopup(
			PauseScreenConfig.Singleton().exitCompetitiveModePopup,
			() =>
			{
				ExitCompetitiveModeOKSelected();
			},
			false,
			null,
			false));
	}

	public void ExitCompetitiveModeOKSelected()
	{
		ModeManager.Singleton().ResetModeOnBothDevices(_displayType);
	}

	public void OpenPopupEndRound()
	{
		_stateMachine.PushState(new ScreenFlowStateAlertPopup(
			PauseScreenConfig.Singleton().endRoundPopup,
			() => {
				EndRoundPopupOKSelected();
			},
			false,
			null,
			false));
	}

	public void OpenPopupForfeitRound()
	{
		_stateMachine.PushState(new ScreenFlowStateAlertPopup(
			PauseScreenConfig.Singleton().competitiveModeForfeitRoundPopup,
			() => {
				ForfeitRoundPopupOKSelected();
			},
			false,
			null,
			false));
	}

	/// <summary>
	/// Saves the reconstruction data for the current mode. Only on the input device does it also
	/// record round completion and analytics. The remote end-round call is skipped when a local
	/// secondary display exists, but the player-select broadcast at the end is sent in every case.
	/// </summary>
	public void EndRoundPopupOKSelected()
	{
		// This should only be called while on the Casual input device
		if (ModeManager.Singleton().IsCasualMode())
		{
			ReconstructionAbstractionHelper.SetReconstructionDataForEndOfGameplay(ModeManager.Singleton().currentMode);
			ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
			if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
			{
				DifficultyManager.Singleton().RoundComplete(true);
				UITyperGameplayScreen.Doubleton(SOLBEZODisplayType.Primary).SendRoundFinishedAnalyticsData(true);
			}

			if (!SOLBEZO.HasLocalSecondaryDisplay())
			{
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallEndRound();
			}
			_stateMachine.SetState(ScreenFlowStateHelper.GetPlayerSelectState(_stateMachine.deviceRole));

			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePlayerSelect();
		}
		else
		{
			Debug.LogError("Function should only be available in Casual Mode!");
		}
	}

	/// <summary>
	/// Forfeits only on a competitive-mode input device; every other case just logs an error.
	/// </summary>
	public void ForfeitRoundPopupOKSelected()
	{
		if (ModeManager.Singleton().IsCompetitiveMode())
		{
			// This should only be called from SOLBEZODeviceRole.Input
			if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
			{
				UITyperGameplayScreen.Doubleton(SOLBEZODisplayType.Primary).CompetitiveModeForfeitRound();
			}
			else
			{
				Debug.LogError("Forfeit competitive mode round should not be available on guesser!");
			}
		}
		else
		{
			Debug.LogError("Function should only be available in Competitive Mode!");
		}
	}

	/// <summary>
	/// Airplay connections get a dedicated popup, and no OK callback is wired here.
	/// </summary>
	public void OpenPopupDisconnect()
	{
		if (SOLBEZO.GetActiveConnectionType() != SOLBEZOConnectionType.Airplay)
		{
			_stateMachine.PushState(new ScreenFlowStateAlertPopup(
				PauseScreenConfig.Singleton().disconnectPopup,
				() => {
					DisconnectOKSelected();
				},
				false,
				null,
				false));
		}
		else
		{
			_stateMachine.PushState(new ScreenFlowStateAirplayDisconnectPopup());
		}
	}

	public void DisconnectOKSelected()
	{
		// Disconnects with this device's role and then returns to the connection screen.
		SOLBEZO.ManualDisconnect(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole, false);
		_stateMachine.SetState(new ScreenFlowStateConnection());
	}

	/// <summary>
	/// The popup is given the state that sits beneath the pause screen, not the pause screen
	/// itself.
	/// </summary>
	public void OpenDataMenuPopup()
	{
		_stateMachine.PushState(new ScreenFlowStatePauseMenuDataPopup(_pauseMenu.pauseMenuBaseScreenFlowState.stateBeneathPauseScreen));
	}

	public void OpenInfoMenuPopup()
	{
		_stateMachine.PushState(new ScreenFlowStatePauseMenuInfoPopup(_pauseMenu.pauseMenuBaseScreenFlowState.stateBeneathPauseScreen));
	}

	public void OpenPopupGroupReset()
	{
		Debug.Log("Open Popup: Group Reset");
		_stateMachine.PushState(new ScreenFlowStateAlertPopup
		(
			PauseScreenConfig.Singleton().groupResetPopup,
			() => {
				GroupResetOKSelected();
			},
			false,
			null,
			false
		));
	}

	/// <summary>
	/// When networked, casual players are cleared with the true flag, the remote device is sent to
	/// player select and the local machine follows. When offline, they are cleared with false and
	/// only the popup is popped.
	/// </summary>
	public void GroupResetOKSelected()
	{
		Debug.Log("Reset Group!");

		if (SOLBEZO.IsNetworkLayerActive())
		{
			PlayerDataManager.Singleton().ClearAllPlayers(GameMode.Casual, true);
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStatePlayerSelect();
			_stateMachine.SetState(ScreenFlowStateHelper.GetPlayerSelectState(_stateMachine.deviceRole));
		}
		else
		{
			PlayerDataManager.Singleton().ClearAllPlayers(GameMode.Casual, false);
			_stateMachine.PopState();
		}
	}

	public void OpenPopupDeleteCompetitiveModeData()
	{
		// Unlike the other popups, this one goes through PauseScreenConfig.AlertPopup instead of
		// pushing a state directly.
		PauseScreenConfig.AlertPopup(_displayType, PauseScreenConfig.Singleton().deleteCompetitiveModeDataPopup, DeleteCompetitiveModeDataOKSeleted);
	}

	public void DeleteCompetitiveModeDataOKSeleted()
	{
		// Resets local data first, sends the reset to the remote device only when networked
		// without a local secondary display, then closes the popup.
		CompetitiveModeManager.Singleton().ResetCompetitiveModeData();
		if (SOLBEZO.IsNetworkLayerActive() && !SOLBEZO.HasLocalSecondaryDisplay())
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallResetCompetitiveModeData();
		}
		_stateMachine.PopState();
	}

	public void OpenPopupClearHistory()
	{
		Debug.Log("Open Popup: Clear Phrase History");
		_stateMachine.PushState(new ScreenFlowStateAlertPopup
		(
			PauseScreenConfig.Singleton().clearPhraseCachePopup,
			() => {
				ClearHistoryOKSelected();
			},
			false,
			null,
			false
		));
	}

	public void ClearHistoryOKSelected()
	{
		Debug.Log("Clear History!");
		TriviaCacheSerializer.DeleteSerializedCacheFile();
		_stateMachine.PopState();
	}

	/// <summary>
	/// Offline, only the player popup is pushed. When networked, the display-role device shows the
	/// video player and the other device shows the feedback popup, each pushing its own state and
	/// asking the remote device for the other one.
	/// </summary>
	public void OpenVideo()
	{
		const bool refreshPlayerIndicatorManager = false;
		if (!SOLBEZO.IsNetworkLayerActive())
		{
			_stateMachine.PushState(new ScreenFlowStateVideoPlayerPopup(refreshPlayerIndicatorManager));
		}
		else if (_pauseMenu.pauseMenuBaseScreenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
		{
			_stateMachine.PushState(new ScreenFlowStateVideoPlayerPopup(refreshPlayerIndicatorManager));
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup();
		}
		else
		{
			_stateMachine.PushState(new ScreenFlowStateVideoPlayerFeedbackPopup());
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushGameStateVideoPlayerPopup();
		}
	}

	public void RestorePurchases()
	{
		AnalyticsManager.Singleton().ButtonTap("restorePurchases", ScreenFlowStateMachine.Doubleton(_displayType).deviceRole);
		// Resetting to None first means a failed or empty lookup below still leaves a defined
		// value for the comparison.
		_activePassBeforeRestorePurchase = PassType.None;
		if (IAPProxy.Singleton().HasActivePurchase())
		{
			IAPActiveProduct activeProduct = IAPProxy.Singleton().GetLastActiveProduct();
			if (activeProduct != null)
			{
				_activePassBeforeRestorePurchase = activeProduct.passType;
			}
		}
		IAPProxy.Singleton().Restore(HandleRestorePurchasesResult);
	}

	/// <summary>
	/// Analytics is reported for every result. On failure, or when no product is found, the
	/// identifiers and timestamps stay null. The expiration is the purchase timestamp plus
	/// passDuration days, so a passDuration of 30 gives a time 30 days after the purchase.
	/// </summary>
	protected void HandleRestorePurchasesResult(IAPResult result)
	{
		IAPActiveProduct activeProduct = null;
		string productId = null;
		string transactionId = null;
		DateTime? purchaseTimestamp = null;
		DateTime? expirationDateTimestamp = null;
		if (result.isSuccess)
		{
			if (IAPProxy.Singleton().HasActivePurchase())
			{
				activeProduct = IAPProxy.Singleton().GetLastActiveProduct();
				if (activeProduct != null)
				{
					if (activeProduct.product != null)
					{
						productId = activeProduct.product.GetId();
						purchaseTimestamp = activeProduct.GetPassPurchaseTimeStamp();
						if (IAPConfig.Singleton() != null)
						{
							IAPStoreItem productInfo = IAPConfig.Singleton().GetProductById(productId);
							if (purchaseTimestamp.HasValue && productInfo != null)
							{
								expirationDateTimestamp = purchaseTimestamp.Value.AddDays(productInfo.passDuration);
							}
						}
						transactionId = activeProduct.transactionID;
					}
					// Only a change in pass type triggers the sync, the stored pref and the screen
					// refresh. A change to None skips the pref write but still syncs and
					// refreshes.
					if (_activePassBeforeRestorePurchase != activeProduct.passType)
					{
						PassManager.Singleton().SyncPassInfoToOtherDevice();
						if (activeProduct.passType != PassType.None)
						{
							MainController.Singleton().passConfig.prevHasLocalPassCheckPref.SetValue(true);
						}

						ScreenFlowStateMachine stateMachine = ScreenFlowStateMachine.Doubleton(_displayType);
						// The connection screen takes priority. Otherwise pack select is reset on
						// the primary machine and on the remote device, even when _displayType is
						// not the primary one.
						if (stateMachine.ScreenIsInStack<ScreenFlowStateConnection>())
						{
							stateMachine.SetState(new ScreenFlowStateConnection());
						}
						else if (stateMachine.ScreenIsInStack<ScreenFlowStatePackSelect>())
						{
							SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetGameStatePackSelect();
							ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetState(new ScreenFlowStatePackSelect());
						}
					}
				}
			}
		}
		else
		{
			_stateMachine.PushState(new ScreenFlowStateIAPFailurePopup(result, true));
		}
		AnalyticsManager.Singleton().RestorePurchaseValidated(productId, result.isSuccess, result.failureReason.ToString(), transactionId, purchaseTimestamp, expirationDateTimestamp);
	}

	/// <summary>
	/// SendUsFeedback, HavingAnIssue and GiveCompliment all open the same customer support site.
	/// </summary>
	public void SendUsFeedback()
	{
		CustomerSupportHelper.OpenCustomerSupportWebsite();
	}

	public void HavingAnIssue()
	{
		CustomerSupportHelper.OpenCustomerSupportWebsite();
	}

	public void GiveCompliment()
	{
		CustomerSupportHelper.OpenCustomerSupportWebsite();
	}

	public void GoToCredits()
	{
		_stateMachine.PushState(new ScreenFlowStateCreditsPopup());
	}

	public void GoToLegal()
	{
		_stateMachine.PushState(new ScreenFlowStateLegalPopup());
	}

	/// <summary>
	/// Choosing a mode goes through NetworkedConflictHelper and does not change state directly.
	/// </summary>
	public void OpenChooseModePopup()
	{
		NetworkedConflictHelper.TryAction(_displayType, NetworkedAction.ChooseMode);
	}

	public void QuitGame()
	{
		// Quitting is confirmed through a popup before ApplicationHelper.Quit runs.
		_stateMachine.PushState(new ScreenFlowStateAlertPopup(
			PauseScreenConfig.Singleton().quitAppPopup,
			() => {
				QuitGameOkaySelected();
			},
			false,
			null,
			false));
	}

	protected void QuitGameOkaySelected()
	{
		ApplicationHelper.Quit();
	}
	#endregion // Button Actions
}
