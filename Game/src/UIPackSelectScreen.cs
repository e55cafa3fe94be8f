/*
 * Runs the trivia pack selection screen for either display type and device role. Pack buttons are
 * built through a button adder, and selection, highlighting and scrolling are passed to a syncing
 * manager that mirrors pack-select state. EnterScreen wires drag, sync-event and set-top-box touch
 * handlers, uses vertical scrolling on the input role and horizontal scrolling otherwise, and sets
 * up monetization, competitive-mode and Versus banner UI. UpdateScreen drives the syncing manager,
 * throttles outgoing scroll values with a cooldown, and shows pass-related popups once after a
 * frame delay. Primary and secondary instances are kept in statics and returned by Doubleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;
using EasyInput.Core;
using Weltafen;

public class UIPackSelectScreen : UIScreen
{
	/// <summary>
	/// These default to empty delegates, so they can be invoked without a null check, as
	/// HandleSyncStateOpenPack and HandlePackButtonPressed do.
	/// </summary>
	public Action<TriviaPack> OnPackSelected = delegate { };
	public Action<TriviaPack> OnPackOpenedByOtherDevice = delegate { };
	public Action OnDebugMenuOpened = delegate { };

	[Header("References")]
	public PauseMenuOpenButton menuButton;
	[SerializeField] protected RectTransform _x1MenuButtonText;
	[SerializeField] protected Sprite _x1MenuButtonSprite;
	[SerializeField] protected Button _debugMenuButton;

	[SerializeField] protected DisplayDeviceMenuScrollRect _gridScrollRect;

	[SerializeField] protected SelectableFeedbackGridHelper _selectableFeedbackGridHelper;

	[SerializeField] protected PackSelectPushNotificationSlideout _pushNotificationSlideout;

	[SerializeField] protected PackButtonAdder _packButtonAdder;

	[Header("Monetization References")]
	[SerializeField] protected MonetizationUIPackSelect _monetizationUI;

	[Header("Competitive Mode References")]
	[SerializeField] protected SetupCompetitiveModeUI _setupCompetitiveModeUI;

	public DisplayDeviceMenuScrollRect gridScrollRect { get { return _gridScrollRect; } }
	public PackButtonAdder packButtonAdder { get { return _packButtonAdder; } }
	public MonetizationUIPackSelect monetizationUI { get { return _monetizationUI; } }

	public PackSelectButton selectedPackButton { get { return _selectedPackButton; } }

	/// <summary>
	/// Pack buttons enter this list through AddPackButtonToList. It is searched by pack ID for sync
	/// events and read by GetLastPackButton.
	/// </summary>
	protected List<PackSelectButton> _packButtonList = new List<PackSelectButton>();
	protected List<RectTransform> _gridAnchorList = new List<RectTransform>();

	protected PackSelectSyncingManager _syncingManager;

	/// <summary>
	/// This is the one button showing the "selected on another device" notification, or null when
	/// none is showing it.
	/// </summary>
	protected PackSelectButton _packButtonSelectedOnOtherDevice = null;
	protected PackSelectButton _selectedPackButton = null;

	protected PackSelectDebugShortcuts debugShortcuts = new PackSelectDebugShortcuts();

	/// <summary>
	/// While a send cooldown is active, the latest local scroll position is cached here. The value
	/// last handed to the syncing manager is kept alongside it, so an unchanged position is not
	/// sent again.
	/// </summary>
	protected float _lastSentScrollValue;
	protected float _cachedScrollValue;

	/// <summary>
	/// The timer counts down by deltaTime in UpdateScreen. The cooldown length comes from config
	/// for the active connection type, and a value of zero or less sends each scroll change
	/// immediately.
	/// </summary>
	protected float _scrollValueSendCooldownTimer;
	protected float _scrollValueSendCooldown;

	[Header("Versus Weltafen")]
	[SerializeField] [FormerlySerializedAs("_weltafenObject")] protected GameObject _weltafenParentObject;
	[SerializeField] protected GameObject _weltafenButtonBanner;
	[SerializeField] [FormerlySerializedAs("_premiumStoreOffsetObject")] protected RectTransform _weltafenBannerOffsetObject;
	
	/// <summary>
	/// EnterScreen applies one of these offsets to the banner offset object, depending on whether
	/// the button adder reports a premium purchase.
	/// </summary>
	[SerializeField] [FormerlySerializedAs("_freemiumStoreOffset")] protected Vector2 _freemiumWeltafenBannerOffset = new Vector2(0, 193.11f);
	[SerializeField] [FormerlySerializedAs("_premiumStoreOffset")] protected Vector2 _premiumWeltafenBannerOffset = new Vector2(0, 142.11f);
	
	protected IVersusWeltafenUIElement _weltafenUIElement;

	/// <summary>
	/// The waiting flag is set only on the primary display. UpdateScreen then calls
	/// DelayedShowPackRelatedPopups once on the input role, and the attempted flag stops any
	/// repeat.
	/// </summary>
	protected bool _waitingToAttemptToShowPassRelatedPopup;
	protected bool _attemptedToShowPassRelatedPopup;

	protected int _framesWaitedToAttemptToShowPassRelatedPopup;

	[Header("Config")]
	[SerializeField] protected int _attemptPassRelatedPopupFrameDelay = 10; // frame delay gives game systems a chance to sort their classes out before we attempt to create popups

	protected SOLBEZODeviceRole _deviceRole;

	/// <summary>
	/// There is one reference per display type. ExitScreen clears a reference only if it still
	/// points at the exiting screen, so a newer screen of the same type stays registered.
	/// </summary>
	protected static UIPackSelectScreen _doubletonPrimary;
	protected static UIPackSelectScreen _doubletonSecondary;

	/// <summary>
	/// This is true between the start and end of a drag or set-top-box touch. While it is set,
	/// HandleGridScrolled forwards scroll positions whatever the local sync state is.
	/// </summary>
	protected bool _touchDown;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		_deviceRole = screenFlowState.screenFlowStateMachine.deviceRole;

		if(_displayType == SOLBEZODisplayType.Primary)
		{
			_doubletonPrimary = this;
		}
		else
		{
			_doubletonSecondary = this;
		}

		debugShortcuts = new PackSelectDebugShortcuts();

		_monetizationUI.Init(_displayType);

		if (ModeManager.Singleton().IsCompetitiveMode())
		{
			_setupCompetitiveModeUI.SetupUI();
		}

		_pushNotificationSlideout.Init(_displayType);

		_scrollValueSendCooldown = SOLBEZOConfig.Singleton().GetUpdateRPCCooldownRate(SOLBEZO.GetActiveConnectionType());

		AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.packSelectScreen, screenFlowState.screenFlowStateMachine.deviceRole.ToString(), false);

		PrimaryGradientController.Singleton().StartGradientTransition("allGradient");

		_gridScrollRect.BeginDrag += TouchBegin;
		_gridScrollRect.EndDrag += TouchEnd;

		// If no shared sync events object exists yet, this also creates one, before the syncing
		// manager is built.
		SubscribeToSyncEvents();

		_syncingManager = new PackSelectSyncingManager();

		// The scroll position is reset to zero and then handed to the syncing manager as its
		// starting value. The configured start position is applied later, after the buttons are
		// set up.
		InitializeScrollPosition();
		_syncingManager.Initialize( _displayType, screenFlowState.screenFlowStateMachine.deviceRole, GetScrollPosition() );

		if ( _displayType == SOLBEZODisplayType.Primary )
		{
			// Only the primary display reports grid scrolling; a secondary display never feeds
			// scroll changes to the syncing manager.
			_gridScrollRect.onValueChanged.AddListener( HandleGridScrolled );
		}

		// The same device-role test picks the axis in SetScrollPosition, InitializeScrollPosition
		// and GetScrollPosition: vertical on the input role, horizontal otherwise.
		if (_deviceRole == SOLBEZODeviceRole.Input)
		{
			_gridScrollRect.horizontal = false;
			_gridScrollRect.vertical = true;
		}
		else
		{
			AudioManager.Singleton().music.MenuMusic();
			_gridScrollRect.horizontal = true;
			_gridScrollRect.vertical = false;

			// Setting up listeners for top box input
			if(screenFlowState.screenFlowStateMachine.productCategory != SOLBEZOProductCategory.VideoStreamReceiver &&
				screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
			{
				// Only display-role screens whose product category isn't a video stream receiver
				// listen for these touches. These handlers are removed in OnDestroy, not in
				// ExitScreen.
				EasyInputHelper.On_TouchStart += HandleSetTopBoxInputTouchBegin;
				EasyInputHelper.On_Touch += HandleSetTopBoxInputTouchMoved;
				EasyInputHelper.On_TouchEnd += HandleSetTopBoxInputTouchEnd;
			}
		}

		// Press handlers are attached to the adder before it builds the buttons. The premium check
		// below reads the adder's state afterward.
		SetupAllPackButtons();

		if(_packButtonAdder.hasPremiumPurchase)
		{
			_weltafenBannerOffsetObject.anchoredPosition = _premiumWeltafenBannerOffset;
		}
		else
		{
			_weltafenBannerOffsetObject.anchoredPosition = _freemiumWeltafenBannerOffset;
		}
		
		// The canvas layout is rebuilt first, so the feedback grid helper processes the newly
		// added buttons with current layout.
		Canvas.ForceUpdateCanvases();
		if( _selectableFeedbackGridHelper != null )
		{
			_selectableFeedbackGridHelper.ProcessChildrenChanged();
		}

		// The start position is shifted by the configured amount. For example, with 0.5 the input
		// role starts at vertical 1.5, and other roles start at horizontal 0.5.
		if( _deviceRole == SOLBEZODeviceRole.Input )
		{
			_gridScrollRect.verticalNormalizedPosition = 1f + GeneralConfig.Singleton().packSelectScrollViewLengthsToAnimateInFrom;
			_gridScrollRect.horizontalNormalizedPosition = 1f;
		}
		else
		{
			_gridScrollRect.verticalNormalizedPosition = 1f;
			_gridScrollRect.horizontalNormalizedPosition = 1f - GeneralConfig.Singleton().packSelectScrollViewLengthsToAnimateInFrom;
		}

		// The debug button is wired only on the input role with the debug menu enabled, and hidden
		// otherwise. ExitScreen clears its listeners under the same condition.
		if (DebugConfig.Singleton().GetShowDebugMenu() && screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input)
		{
			_debugMenuButton.onClick.AddListener(HandleDebugMenuButtonPressed);
		}
		else
		{
			_debugMenuButton.gameObject.SetActive(false);
		}

		if( _displayType == SOLBEZODisplayType.Primary )
		{
			// we're waiting a few frames to give some stuff a chance to properly finish initialising before we fire off to check if the player has purchased a new pass, etc.
			_waitingToAttemptToShowPassRelatedPopup = true;
		}

		// On X1 product builds, when both references are assigned, the menu button shows the X1
		// text object and the X1 sprite.
		if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1 && _x1MenuButtonText != null && _x1MenuButtonSprite != null)
		{
			_x1MenuButtonText.gameObject.SetActive(true);
			menuButton.image.sprite = _x1MenuButtonSprite;
		}
		
		// The banner element is looked up and initialized only once per screen object and shared
		// through WeltafenCallbackManager. Later entries reuse it.
		if (_weltafenUIElement == null)
		{
			
			_weltafenUIElement = _weltafenButtonBanner.GetComponent<IVersusWeltafenUIElement>();
			_weltafenUIElement.Init();

			WeltafenCallbackManager.weltafenUIElement = _weltafenUIElement;

		}

		VersusHelpers.CacheAndSyncWeltafenBannerState(_deviceRole);
		
		bool versusFeatureState = VersusHelpers.GetTyperShouldShowWeltafenBanner();
		// The parent and the banner follow the same flag, so both are hidden when the feature is
		// off.
		_weltafenParentObject.gameObject.SetActive(versusFeatureState);
		_weltafenButtonBanner.gameObject.SetActive(versusFeatureState);
		
		if(versusFeatureState)
		{
			_weltafenUIElement.RefreshAppearance();
			if (_deviceRole == SOLBEZODeviceRole.Input)
			{
				// show prize popups if we haven't seen prize popups before

				Weltafen.CallbackRpcResultStatus onPrizesReceived = (NetRequestStatus netStatus) =>
				{
					if(!netStatus.HasError)
					{
						Debug.Log("[Prizes received] " + Time.time);
					}
					Debug.Log("Weltafen - checking for new prizes to show popups for! " + Time.time);
					bool haveAnyPrizesNotBeenViewed = VersusManager.Singleton.HaveAnyPrizesNotBeenViewed(VsMeansOfViewingPrize.PopUp);
					
					if (haveAnyPrizesNotBeenViewed)
					{
						Debug.Log("Weltafen - found new prizes! Triggering popups! " + Time.time);
						VsUI.Singleton.ShowPopUpsForNewPrizes();
					}
				};
				
				// Both requests ask for page 0, and the callback for active challenges does
				// nothing.
				int currentPage = 0;
				VersusManager.Singleton.GetPrizes(currentPage, onPrizesReceived);
				
				int currentPage2 = 0;
				VersusManager.Singleton.GetActiveChallenges(currentPage2, delegate { });
			}

			if (_deviceRole == SOLBEZODeviceRole.Input)
			{
				// ExitScreen removes this handler on any input-role exit, without checking the
				// banner flag.
				WeltafenCallbackManager.OnExitedChallengeStartedPage += HandleExitedChallengeStartedPage;
			}
		}
		
	}

	/// <summary>
	/// When a pass is active and the popup flag is set, the flag is cleared first so the
	/// unlocked-packs popup is pushed only once. If the network layer is active and the pass is not
	/// premium, the push is also sent over the network. Otherwise only the pass-expired check runs.
	/// </summary>
	protected void DelayedShowPackRelatedPopups()
	{
		// we need to shunt these to happen after all the playerselect stuff has processed,
		// else our unlocked pack btns are faked as unlocked and player drawn packs from a pass is mispresented as all being revealed unlocked when they are actually only partially unlocked at first

		if(PassManager.Singleton().HasActivePass() && PassManager.Singleton().showUnlockedPacksPopupOnEnterPackSelectScreen == true)
		{
			// The pass type is read before the flag is cleared and is used for the premium check
			// further down.
			PassType activePass = PassManager.Singleton().GetActivePassType();
			PassManager.Singleton().SetShowUnlockedPacksPopupOnEnterPackSelectScreen(false, false);
			
			ReconstructionAbstractionHelper.SetShouldShowAllPacksUnlockedPopup(ModeManager.Singleton().currentMode, false);

			// show the allPacksUnlocked popup dealio
			ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateUnlockedPackSelectPopup());

			if(SOLBEZO.IsNetworkLayerActive() == true && PassManager.IsPremiumPass(activePass) == false)
			{
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushGameStateUnlockedPackSelect();
			}
		}
		else
		{
			// tries to show a pass expired popup
			PassManager.Singleton().AttemptToShowPassExpiredPopup(_displayType);
		}
	}

	public override void ExitScreen()
	{
		for ( int b = 0; b < _packButtonList.Count; b++ )
		{
			PackSelectButton packButton = _packButtonList[b];
			packButton.packUIButton.onClick.RemoveListener( () => HandlePackButtonPressed( packButton.triviaPack ) );
			if ( _displayType == SOLBEZODisplayType.Primary )
			{
				_gridScrollRect.onValueChanged.RemoveListener( HandleGridScrolled );
			}
		}

		// This mirrors the condition under which EnterScreen added the debug button listener.
		if (DebugConfig.Singleton().GetShowDebugMenu() && _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input)
		{
			_debugMenuButton.onClick.RemoveAllListeners();
		}

		// Both references are cleared before UnsubscribeFromSyncEvents runs, because it checks
		// whether a secondary screen is still registered.
		if (_displayType == SOLBEZODisplayType.Primary && _doubletonPrimary == this)
		{
			_doubletonPrimary = null;
		}

		if (_displayType == SOLBEZODisplayType.Secondary && _doubletonSecondary == this)
		{
			_doubletonSecondary = null;
		}

		UnsubscribeFromSyncEvents();

		_gridScrollRect.BeginDrag -= TouchBegin;
		_gridScrollRect.EndDrag -= TouchEnd;
		
		_pushNotificationSlideout.Deinit();

		if (_deviceRole == SOLBEZODeviceRole.Input)
		{
			WeltafenCallbackManager.OnExitedChallengeStartedPage -= HandleExitedChallengeStartedPage;
		}
		
		base.ExitScreen();

		// The manager is nulled after the base exit, and UpdateScreen calls it without a null
		// check, so UpdateScreen depends on not running after exit.
		_syncingManager.Deinitialize();
		_syncingManager = null;
	}

	public override void UpdateScreen(float deltaTime)
	{
		base.UpdateScreen( deltaTime );

		_syncingManager.Update( deltaTime );

		// Suppose the cooldown is 0.2 s. A changed value is sent and the timer is set to 0.2.
		// Changes during the next 0.2 s only update the cache. When the timer reaches zero, the
		// latest cached value is sent if it differs from the last one sent. The -1 fills the pack
		// ID slot, which PackOpened fills with a real ID.
		if ( _scrollValueSendCooldown > 0f )
		{
			if ( _scrollValueSendCooldownTimer > 0f )
			{
				_scrollValueSendCooldownTimer -= deltaTime;
			}

			if ( _scrollValueSendCooldownTimer <= 0f && _cachedScrollValue != _lastSentScrollValue )
			{
				_scrollValueSendCooldownTimer = _scrollValueSendCooldown;
				_lastSentScrollValue = _cachedScrollValue;
				_syncingManager.ProcessLocalPackSelectAction( PackSelectAction.PackSelectScrolled, new PackSelectTrackedValues( -1, _lastSentScrollValue ) );
			}
		}

		// The frame counter runs only on the input role. Because the waiting flag is set only on
		// the primary display, the popup attempt happens when both hold.
		if( _deviceRole == SOLBEZODeviceRole.Input && _attemptedToShowPassRelatedPopup == false )
		{
			_framesWaitedToAttemptToShowPassRelatedPopup++;

			if( _waitingToAttemptToShowPassRelatedPopup == true && _framesWaitedToAttemptToShowPassRelatedPopup >= _attemptPassRelatedPopupFrameDelay )
			{
				DelayedShowPackRelatedPopups();
				_attemptedToShowPassRelatedPopup = true;
			}
		}
		
		if (DebugConfig.Singleton().GetEnableMonetizationTestingShortcuts())
		{
			debugShortcuts.UpdateDebugShortcuts(_displayType, _monetizationUI);
		}
	}

	protected void HandleExitedChallengeStartedPage(VsChallenge vsChallenge)
	{
		_pushNotificationSlideout.ReEvaluateCurrentState();
	}

	protected override void SelectLastSelectedChildGameObject() { }

	protected void SetupAllPackButtons()
	{
		_packButtonAdder.OnPackButtonPressed += HandlePackButtonPressed;
		_packButtonAdder.OnLockedPackButtonPressed += HandleLockedPackButtonPressed;
		_packButtonAdder.SetupAllPackButtons( _displayType, this );
	}

	public void AddPackButtonToList( PackSelectButton packButton )
	{
		_packButtonList.Add( packButton );
	}

	public int GetPackButtonListCount()
	{
		return _packButtonList.Count;
	}

	protected void SubscribeToSyncEvents()
	{
		if( PackSelectSyncEvents.Singleton() == null )
		{
			new PackSelectSyncEvents().Initialize();
		}

		// Only the display role follows opened packs, scroll values and movement type from the
		// sync events, while both roles react to pack notifications.
		if ( _deviceRole == SOLBEZODeviceRole.Display )
		{
			PackSelectSyncEvents.Singleton().OnPackOpened.AddListener( HandleSyncStateOpenPack );
			PackSelectSyncEvents.Singleton().OnScrollValueSet.AddListener( HandleSyncStateSetScrollValue );
			PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.AddListener( HandleSyncStateSetScrollMovementType );
		}
		PackSelectSyncEvents.Singleton().OnShowPackNotification.AddListener( HandleShowPackNotification );
		PackSelectSyncEvents.Singleton().OnHidePackNotification.AddListener( HandleHidePackNotification );
	}

	protected void UnsubscribeFromSyncEvents()
	{
		if ( PackSelectSyncEvents.Singleton() != null )
		{
			if ( _deviceRole == SOLBEZODeviceRole.Display )
			{
				PackSelectSyncEvents.Singleton().OnPackOpened.RemoveListener( HandleSyncStateOpenPack );
				PackSelectSyncEvents.Singleton().OnScrollValueSet.RemoveListener( HandleSyncStateSetScrollValue );
				PackSelectSyncEvents.Singleton().OnScrollMovementTypeSet.RemoveListener( HandleSyncStateSetScrollMovementType );
			}
			PackSelectSyncEvents.Singleton().OnShowPackNotification.RemoveListener( HandleShowPackNotification );
			PackSelectSyncEvents.Singleton().OnHidePackNotification.RemoveListener( HandleHidePackNotification );

			// The shared sync events object is torn down only by the primary screen, and only
			// after no secondary screen is registered.
			if( _displayType == SOLBEZODisplayType.Primary && _doubletonSecondary == null )
			{
				PackSelectSyncEvents.Singleton().Deinitialize();
			}
		}
	}

	/// <summary>
	/// This looks up the button by pack ID and raises OnPackSelected with its pack. The ID has to
	/// match a listed button, because Find returns null when none matches.
	/// </summary>
	protected void HandleSyncStateOpenPack( int triviaPackID )
	{
		OnPackSelected( _packButtonList.Find( ( PackSelectButton button ) => {return button.triviaPack.packID == triviaPackID; } ).triviaPack );
	}

	protected void HandleSyncStateSetScrollValue( float scrollValue )
	{
		SetScrollPosition( scrollValue );
	}

	protected void HandleSyncStateSetScrollMovementType( ScrollRect.MovementType movementType )
	{
		_gridScrollRect.movementType = movementType;
	}

	protected void HandleShowPackNotification( int triviaPackID )
	{
		// Any button already showing the notification is hidden first, so at most one button shows
		// it at a time.
		if( _packButtonSelectedOnOtherDevice != null )
		{
			Debug.LogWarning( _packButtonSelectedOnOtherDevice.triviaPack.packName + " pack button already showing pack selected notification. Hiding it first before showing new one." );
			HandleHidePackNotification();
		}

		_packButtonSelectedOnOtherDevice = _packButtonList.Find( ( PackSelectButton button ) => { return button.triviaPack.packID == triviaPackID; } );

		_packButtonSelectedOnOtherDevice.SetPackSelectNotificationActive( true );
	}

	protected void HandleHidePackNotification()
	{
		if( _packButtonSelectedOnOtherDevice != null )
		{
			_packButtonSelectedOnOtherDevice.SetPackSelectNotificationActive( false );
			_packButtonSelectedOnOtherDevice = null;
		}
		else
		{
			Debug.LogWarning( "Cannot hide pack selected notification. There is no pack button showing the notification." );
		}
	}

	protected void HandleHideSelectedPackButton() { EventSystem.current.SetSelectedGameObject( null ); }

	protected void HandleGridScrolled( Vector2 scrollValues )
	{
		// Scroll changes are forwarded while touching, on the input role, or while the local sync
		// state is top-level or pack-open. With a cooldown the position is only cached for
		// UpdateScreen; otherwise it is sent immediately. In every case the monetization UI is
		// told about the scroll.
		if( _touchDown == true || _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input || _syncingManager.GetLocalPackSelectState().GetType() == typeof( PackSelectState_TopLevel ) || _syncingManager.GetLocalPackSelectState().GetType() == typeof(PackSelectState_PackOpen) )
		{
			if( _scrollValueSendCooldown > 0f )
			{
				_cachedScrollValue = GetScrollPosition();
			}
			else
			{
				_syncingManager.ProcessLocalPackSelectAction( PackSelectAction.PackSelectScrolled, new PackSelectTrackedValues( -1, GetScrollPosition() ) );
			}
		}
		
		_monetizationUI.OnGridScrolled();
	}

	protected void HandlePackButtonPressed( TriviaPack pack )
	{
		AnalyticsManager.Singleton().OpenPack(_screenFlowState.screenFlowStateMachine.deviceRole, pack.packName, pack.packID);

		// The touch flag is cleared before the pack opens. The sync action then carries the pack
		// ID and the current scroll position.
		TouchEnd();

		OnPackSelected( pack );

		_syncingManager.ProcessLocalPackSelectAction( PackSelectAction.PackOpened, new PackSelectTrackedValues( pack.packID, GetScrollPosition() ) );
	}

	protected void HandleLockedPackButtonPressed()
	{
		_monetizationUI.BouncePassPurchaseButtons();
	}

	protected void HandleDebugMenuButtonPressed()
	{
		OnDebugMenuOpened();
	}

	public void HandleSetTopBoxInputTouchBegin(InputTouch inputTouch)
	{
		// Set-top-box touch handlers act only while the syncing manager for this display type is
		// active.
		if(PackSelectSyncingManager.Active(_displayType) == true)
		{
			TouchBegin();
		}
	}

	protected void HandleSetTopBoxInputTouchMoved(InputTouch inputTouch)
	{
		if(PackSelectSyncingManager.Active(_displayType) == true)
		{
			_syncingManager.ProcessLocalPackSelectAction( PackSelectAction.PackButtonWiggled, new PackSelectTrackedValues( -1, GetScrollPosition() ) );
		}
	}

	public void TouchBegin()
	{
		_touchDown = true;
	}

	public void HandleSetTopBoxInputTouchEnd(InputTouch inputTouch)
	{
		if(PackSelectSyncingManager.Active(_displayType) == true)
		{
			TouchEnd();
		}
	}

	public void TouchEnd()
	{
		_touchDown = false;
	}

	public override void HandleGameObjectSelected( GameObject gameObject )
	{
		base.HandleGameObjectSelected( gameObject );

		// Only selections that carry a PackSelectButton record the button and report a highlight.
		// Other objects get only the base handling.
		PackSelectButton packDropDownButton = gameObject.GetComponent<PackSelectButton>();

		if( packDropDownButton != null )
		{
			_selectedPackButton = packDropDownButton;

			_syncingManager.ProcessLocalPackSelectAction( PackSelectAction.PackButtonHighlighted, new PackSelectTrackedValues( -1, GetScrollPosition() ) );
		}
	}

	public void SetSelectedPackButton( PackSelectButton selectedPackButton )
	{
		_selectedPackButton = selectedPackButton;
	}

	protected void SetScrollPosition( float scrollValue )
	{
		// A synced value is applied to this screen's own axis: vertical on the input role,
		// horizontal otherwise.
		if( _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input )
		{
			_gridScrollRect.verticalNormalizedPosition = scrollValue;
		}
		else
		{
			_gridScrollRect.horizontalNormalizedPosition = scrollValue;
		}
	}

	public void InitializeScrollPosition()
	{
		if( _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input )
		{
			_gridScrollRect.verticalNormalizedPosition = 0f;
		}
		else
		{
			_gridScrollRect.horizontalNormalizedPosition = 0f;
		}

	}

	public float GetScrollPosition()
	{
		if( _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input )
		{
			return _gridScrollRect.verticalNormalizedPosition;
		}
		else
		{
			return _gridScrollRect.horizontalNormalizedPosition;
		}
	}

	public PackSelectButton GetLastPackButton()
	{
		PackSelectButton lastButton = null;

		// This returns the last button, or the one before it when the last holds the random pack
		// art template. With fewer than two buttons it returns null. For example, five buttons
		// ending in the template return the fourth.
		if(_packButtonList.Count > 1)
		{
			lastButton = _packButtonList[_packButtonList.Count - 1];
			if(lastButton.triviaPack == TriviaPackDatabase.Singleton().randomPackArtTemplate)
			{
				lastButton = _packButtonList[_packButtonList.Count - 2];
			}
		}

		return lastButton;
	}

	protected void OnDestroy()
	{
		EasyInputHelper.On_TouchStart -= HandleSetTopBoxInputTouchBegin;
		EasyInputHelper.On_Touch -= HandleSetTopBoxInputTouchMoved;
		EasyInputHelper.On_TouchEnd -= HandleSetTopBoxInputTouchEnd;
	}

	public static UIPackSelectScreen Doubleton( SOLBEZODisplayType myDisplayType )
	{
		// This returns the registered screen for the given display type, or null when none is
		// entered.
		return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
	}
}
