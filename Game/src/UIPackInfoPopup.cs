/*
 * Shows a sliding popup for one trivia pack with its title, description, difficulty sticker, art
 * and a play button, and keeps one instance per display type in static slots that Doubleton reads.
 * EnterScreen claims the slot and subscribes to sync events. Init stores the pack and state, fills
 * text and colors through InitialPopupSetup, and on the primary display starts a coroutine. That
 * coroutine loads the art atlas, then calls FinalPopupSetup on this popup and, when a local
 * secondary display exists, on the secondary popup too. Close, background click and drag-out
 * report PackClosed to the syncing manager, while PlayPack picks the pack ID, activates its trivia
 * cache locally and remotely, then raises OnPlayPack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class UIPackInfoPopup : UISlidingPopup
{
	[Header("References")]
	[SerializeField] protected Button _playButton = default;
	[SerializeField] protected TextMeshProUGUI _playButtonText = default;
	[SerializeField] protected TextMeshProUGUI _titleText = default;
	[SerializeField] protected TextMeshProUGUI _descriptionText = default;
	[SerializeField] protected Image _background = default;
	[SerializeField] protected Image _packArtTemplate = default;
	/// <summary>
	/// Passed to the pack's GetParallaxedArt as the depth when authored art layers are built.
	/// </summary>
	[SerializeField] protected float _parallaxDepth = default;
	[SerializeField] protected Image _infoReadabilityHelper = default;
	[SerializeField] protected Image _backgroundFade = default;
	[SerializeField] protected Image _packDifficultySticker = default;
	[SerializeField] protected TextMeshProUGUI _packDifficultyLabel = default;
	[SerializeField] protected TextMeshProUGUI _packDifficultyText = default;
	[SerializeField] protected RectTransform _innerShadowImage = default;
	[SerializeField] protected RectTransform _defaultFrame = default;
	[SerializeField] protected RectTransform _gildedFrame = default;
	/// <summary>
	/// The _randomPackPlayButtonText field below replaces the play button label only when the popup
	/// shows the random-pack template.
	/// </summary>
	[Header("Settings")]
	[SerializeField] protected string _randomPackPlayButtonText = "PLAY RANDOM";

    // State
    public System.Action OnPlayPack = () => { };

    /// <summary>
    /// Bounceable layers of authored art in the order GetComponentsInChildren returns them, with
    /// the last one treated as the front layer. Only SetupAuthoredTriviaPack fills this list, so it
    /// stays empty for packs without authored art and BouncePackArt then does nothing.
    /// </summary>
    protected List<TapBounce> _bouncingPackArtLayers = new List<TapBounce>();
	protected TriviaPack _triviaPack = default;
    protected PackSelectSyncingManager _syncingManager = default;
    protected ScreenFlowStatePackInfoPopup _screenFlowStatePopup = default;
    /// <summary>
    /// Set only in InitialPopupSetup and never reset. It switches the shown difficulty to Random
    /// and makes PlayPack draw a random pack.
    /// </summary>
    protected bool _isRandomPackPopup = default;
    /// <summary>
    /// Kept from FinalPopupSetup. BouncePackArt reads this atlas's per-layer bounce flags by the
    /// same index it uses for _bouncingPackArtLayers.
    /// </summary>
    protected PackArtAtlas _myPackArtAtlas = default;

	// Doubleton
	protected static UIPackInfoPopup _doubletonPrimary;
	/// <summary>
	/// EnterScreen sets these slots and ExitScreen clears them. A later popup on the same display
	/// overwrites the slot.
	/// </summary>
	protected static UIPackInfoPopup _doubletonSecondary;

    //SFState entered once and exited when no new states are requested
    //OR when new state is requested and is not a SFSPackInfoPopup state
    //eg SFSGameplay(as opposed to SFSGameplayPauseMenu)
    //note; the timing on this state is different from SOLBEZOLayerBase's express requests in that these often come well into the future.
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }

        AudioManager.Singleton().nonGameplay.EnterPackInfoPopup(_displayType);
        // Syncing manager for this display. UpdateScreen ticks it every frame, so UpdateScreen
        // depends on EnterScreen having run first.
        _syncingManager = PackSelectSyncingManager.Doubleton(_displayType);

        // Only a device in the Display role listens for remote pack closes. ExitScreen checks the
        // same role before removing the handler, so the add and the remove stay paired.
        if (screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
        {
            PackSelectSyncEvents.Singleton().OnPackClosed.AddListener(HandleSyncStateClosePack);
        }

        PackSelectSyncEvents.Singleton().OnDeselectPackInfoPopupButton.AddListener(HandleDeselectPackInfoPopupButton);
    }

    // Super Screen implements.
    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);
        _syncingManager.Update(deltaTime);
    }

    //exit only when state machine requests exit state
    //exiting this state will remove UIPackInfoPopup from SOLBEZOLayerPopupsBase.visiblePopups
    //as well as SOLBEZOLayerPopupsBase.queuedPopups if it is in there (it is not displayed yet)
    public override void ExitScreen()
    {
        // Drops every play button listener, including the one that Init and FinalPopupSetup add,
        // so a reused popup starts with none.
        _playButton.onClick.RemoveAllListeners();
        // The primary slot is cleared only while it still points at this popup. A newer primary
        // popup that entered before this one exited keeps its slot.
        if (_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
        {
            //don't remove the dbl if another is already there (...trying to fix duplicate pack select bug #3): 
            _doubletonPrimary = null;
        }
        else if (_displayType != SOLBEZODisplayType.Primary)
        {
            // A secondary exit clears the secondary slot.
            _doubletonSecondary = null;
        }

        if (PackSelectSyncEvents.Singleton() != null)
        {
            PackSelectSyncEvents.Singleton().OnDeselectPackInfoPopupButton.RemoveListener(HandleDeselectPackInfoPopupButton);

            if (_screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
            {
                // This removes only this popup's OnPackClosed handler.
                PackSelectSyncEvents.Singleton().OnPackClosed.RemoveListener(HandleSyncStateClosePack);
            }
        }
        
        base.ExitScreen();
    }

    //Internal
	public void Init(TriviaPack triviaPack, ScreenFlowStatePackInfoPopup state)
	{
		_triviaPack = triviaPack;
		_screenFlowStatePopup = state;

        // FinalPopupSetup re-adds the same listener after removing it, so one tap calls
        // HandlePlayButtonPressed once.
        _playButton.onClick.AddListener(HandlePlayButtonPressed);

		// Text, difficulty, colors and frame are set at once here, while atlas-based art arrives
		// later through the coroutine.
		InitialPopupSetup();

		if(_displayType == SOLBEZODisplayType.Primary)
		{
			// Only the primary popup loads the atlas. When a local secondary display exists, the
			// same coroutine also finishes the secondary popup, so the secondary never loads its
			// own copy.
			StartCoroutine(GetPackArtAtlasAsync());
		}

        // Debug-only line that reports permanently seen phrases against the pack's total as
        // seen/total.
        if (DebugConfig.Singleton().GetLogPermanentlySeenPhrasesInfo())
        {
            int packSeenCount = TriviaCacheManager.Singleton().GetNumberOfPermanentSeenIDsForPack(triviaPack.packID);
            int packTotalEntries = triviaPack.GetNumberOfEntries();
            Debug.LogFormat("Pack '{0}' has seen {1}/{2} phrases.", triviaPack.packName, packSeenCount, packTotalEntries);
        }
	}

	/// <summary>
	/// Relies on Init having set _triviaPack. The random template is detected by comparing
	/// references with the database's randomPackArtTemplate.
	/// </summary>
	public void InitialPopupSetup()
	{
		//RANDOM
		if(_triviaPack == TriviaPackDatabase.Singleton().randomPackArtTemplate)
		{
			_isRandomPackPopup = true;
			_playButtonText.text = _randomPackPlayButtonText;
		}

        //TITLE
        _titleText.text = _triviaPack.packName.ToUpper();

        //DESCRIPTION
        _descriptionText.text = _triviaPack.packDescription;

        //DIFFICULTY
        PackDifficulty packDifficulty = _triviaPack.packDifficulty;
        // A random popup uses the Random color and name whatever difficulty the template pack
        // itself holds.
        if(_isRandomPackPopup == true)
        {
            packDifficulty = PackDifficulty.Random;
        }

        Color packBaseDifficultyColor = PackDifficultyConfig.Singleton().GetPackDifficultyColor(packDifficulty);
		_packDifficultySticker.color = packBaseDifficultyColor;
		_packDifficultyText.color = packBaseDifficultyColor;

		_packDifficultyLabel.text = PackDifficultyConfig.Singleton().GetPackDifficultyName(packDifficulty, true);
		// Custom flavor text wins. Otherwise the label is wrapped, so a label of EASY would read
		// THIS PACK IS EASY.
		if(_triviaPack.packDifficultyFlavorText != string.Empty)
		{
			_packDifficultyText.text = _triviaPack.packDifficultyFlavorText.ToUpper();
		}
		else
		{
			_packDifficultyText.text = string.Format("THIS PACK IS {0}", _packDifficultyLabel.text);
		}

		//ART
		if(_triviaPack.packArtSmall != null)
		{
			// Whenever small art exists it replaces the template sprite and the text title is
			// hidden.
			_packArtTemplate.sprite = _triviaPack.packArtSmall;
			_titleText.gameObject.SetActive(false);
		}

		// These styling fields apply only to packs with an atlas path, and other packs keep the
		// prefab's colors and visibility. SetupAuthoredTriviaPack sets the shadow and fade
		// visibility again once the atlas loads.
		if(_triviaPack.HasPackArtAtlasFilePath() == true)
		{
			if(_triviaPack.overrideDescriptionTextColor == true)
			{
				_descriptionText.color = _triviaPack.descriptionTextOverrideColor;
			}

			_background.color = _triviaPack.backgroundColor;

			if(_triviaPack.showInfoReadabilityHelper == true)
			{
				_infoReadabilityHelper.color = _triviaPack.infoReadabilityHelperColor;
				_infoReadabilityHelper.gameObject.SetActive(true);
			}
			else
			{
				_infoReadabilityHelper.gameObject.SetActive(false);
			}

			if(_triviaPack.fadePackArtIntoBackground == true)
			{
				_backgroundFade.color = _triviaPack.backgroundColor;
				_backgroundFade.gameObject.SetActive(true);
			}
			else
			{
				_backgroundFade.gameObject.SetActive(false);
			}

			if(_triviaPack.packInfoHasShadow == true)
			{
				_innerShadowImage.gameObject.SetActive(true);
			}
			else
			{
				_innerShadowImage.gameObject.SetActive(false);
			}
		}
			
        IAPActiveProduct lastActiveProduct = PassManager.Singleton().GetLastActiveProduct();
        PassType lastCheckedPassType = PassManager.Singleton().GetActivePassType(lastActiveProduct);
        bool isActivePremiumPass = PassManager.Singleton().HasActivePass(lastActiveProduct);
        bool isActiveStarterPass = PassManager.IsPremiumPass(lastCheckedPassType);
        // The gilded frame shows only when HasActivePass is true and IsPremiumPass is false for
        // the last active product's pass type. Exactly one of the two frames is active afterwards.
        bool showGilded = isActivePremiumPass && !isActiveStarterPass;
		_gildedFrame.gameObject.SetActive(showGilded);
		_defaultFrame.gameObject.SetActive(!showGilded);
	}

	/// <summary>
	/// Polls Resources.LoadAsync once per frame until it finishes. loadedAtlas stays null when
	/// there is no path or when the asset is not a PackArtAtlas, and FinalPopupSetup still runs
	/// with that null.
	/// </summary>
	protected IEnumerator GetPackArtAtlasAsync()
	{
		PackArtAtlas loadedAtlas = null;
		if(_triviaPack.HasPackArtAtlasFilePath() == true)
		{
			ResourceRequest atlasRequest = Resources.LoadAsync<PackArtAtlas>(_triviaPack.packArtAtlasFilePath);

			while(atlasRequest.isDone == false)
			{
				yield return null;
			}

			loadedAtlas = atlasRequest.asset as PackArtAtlas;
		}

		FinalPopupSetup(loadedAtlas);

		//Host gets extra display Sticker.. possibly useless now. Prevent null issues in SOLBEZODisplayType.Secondary.
		if(_displayType == SOLBEZODisplayType.Primary && SOLBEZO.HasLocalSecondaryDisplay())
		{
			// With no atlas path the coroutine waits one frame before setting up the secondary
			// popup.
			if (_triviaPack.HasPackArtAtlasFilePath() == false)
			{
				yield return null;
			}

			// The secondary popup gets the same atlas instance, so the asset is loaded only once.
			Doubleton(SOLBEZODisplayType.Secondary).FinalPopupSetup(loadedAtlas);
		}
	}

	public void FinalPopupSetup(PackArtAtlas loadedAtlas)
	{
		//ART + ANIM - Primary
		_myPackArtAtlas = loadedAtlas;
		_playButton.onClick.RemoveListener(HandlePlayButtonPressed);
		_playButton.onClick.AddListener(HandlePlayButtonPressed);
		// Authored art is built from the template image first, and only then is the template's
		// object destroyed.
		if(loadedAtlas != null && loadedAtlas.ArtHasBeenAuthored() == true)
		{
			SetupAuthoredTriviaPack(loadedAtlas);

			Destroy(_packArtTemplate.gameObject);
		}

		// When the debug playable-content check is on and no gameplay test mode is set, an
		// unplayable pack gets a disabled play button and a red explanation in place of its
		// description.
		if(DebugConfig.Singleton().GetPlayableWorkingContent() == true && DebugConfig.Singleton().GetGameplayTestMode() == GameplayTestMode.None 
        && TriviaCacheManager.Singleton().TriviaPackIsPlayable(_triviaPack) == false)
		{
			_playButton.interactable = false;
			_descriptionText.color = Color.red;
			_descriptionText.text = "Cannot play this pack because there is not at least one phrase in each difficulty.";
		}

        // Once the art is ready, every flagged layer bounces once as an intro, including the front
        // layer.
        if (_bouncingPackArtLayers.Count > 0)
        {
            BouncePackArt();
        }
	}

	protected void SetupAuthoredTriviaPack(PackArtAtlas loadedAtlas)
	{
		//Parallax Background Layers
		RectTransform parallaxedArt = _triviaPack.GetParallaxedArt(loadedAtlas, _packArtTemplate, _parallaxDepth, false, PackArtPurpose.NotSpecified);

        // Places the parallax art right above the background in sibling order.
        parallaxedArt.SetSiblingIndex(_background.rectTransform.GetSiblingIndex() + 1);

		TapBounce[] bouncingLayers = parallaxedArt.GetComponentsInChildren<TapBounce>();
		for(int layer = 0; layer < bouncingLayers.Length; layer++)
        {
			bouncingLayers[layer].rectTransform.pivot = new Vector2(0.5f, 0.5f);
			// BouncePackArt reads atlas packArtLayers by these same indices, so it assumes the two
			// orders match.
			_bouncingPackArtLayers.Add(bouncingLayers[layer]);
			if(layer == bouncingLayers.Length - 1)
			{
				//Subscribe to the last layer: the front layer
				bouncingLayers[layer].OnTapped.AddListener(HandleFrontLayerPackArtTapped);
			}
		}

		if(_triviaPack.packInfoHasShadow == true)
		{
			// Example: shadowAndFadeLayer 2 over a back layer that is art gives sibling index 3,
			// and over a flat-color back layer it stays 2.
			int shadowLayer = loadedAtlas.shadowAndFadeLayer;
			if(loadedAtlas.backLayerIsBackgroundColor == false)
			{
				shadowLayer += 1; //Number set in editor is indexed starting from back layer art.
			}

			//Shadow
			_innerShadowImage.gameObject.SetActive(true);
			// Reparenting into the art lets the shadow sit between art layers at that sibling
			// index.
			_innerShadowImage.SetParent(parallaxedArt);
			_innerShadowImage.SetSiblingIndex(shadowLayer);
		}
		else
		{
			_innerShadowImage.gameObject.SetActive(false);
		}

		if(_triviaPack.fadePackArtIntoBackground == true)
		{
			//Background fade
			if(loadedAtlas.backLayerIsBackgroundColor == true && loadedAtlas.shadowAndFadeLayer == 0)
			{
				Debug.LogWarning("In pack " + _triviaPack.packName + ", the background layer is a flat color, and packArtFadeLayer is 0, so fadePackArtIntoBackground doesn't need to" +
					" be true because the fade will have no visible effect. Ignoring...");
			}
			else
			{
				int fadeLayer = loadedAtlas.shadowAndFadeLayer;
				if(loadedAtlas.backLayerIsBackgroundColor == false)
				{
					fadeLayer += 1; //Number set in editor is indexed starting from back layer art.
				}

				_backgroundFade.color = _triviaPack.backgroundColor;
				_backgroundFade.gameObject.SetActive(true);
				_backgroundFade.rectTransform.SetParent(parallaxedArt);
				_backgroundFade.rectTransform.SetSiblingIndex(fadeLayer);
			}
		}
		else
		{
			_backgroundFade.gameObject.SetActive(false);
		}

		//Cleanup
		Destroy(_titleText.gameObject);
	}

	protected void HandleFrontLayerPackArtTapped()
	{
        // The front layer is skipped here, and the network layer is then asked to bounce the popup
        // on the other side.
        BouncePackArt(false);

        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallBouncePackInfoPopup();
	}

	public void BouncePackArt(bool includeTopLayer = true)
	{
        //Index 0 is not included because it is directly under a Mask component, and animating it causes it not to display correctly.
		for(int layer = 1; layer < _bouncingPackArtLayers.Count; layer++)
        {
            if(_myPackArtAtlas.packArtLayers[layer].bounceOnPackInfoPopup == true)
            {
                if(includeTopLayer == true || layer != _bouncingPackArtLayers.Count - 1)
                {
				    _bouncingPackArtLayers[layer].DoBounce();
                }
            }
		}
	}

	//Super
	protected override void SelectLastSelectedChildGameObject()
	{
		//Don't take touch focus away from Play button to allow Remote to see what Host is interacting with.
	}

	//Super
	protected override void HandleIntroComplete()
	{
		base.HandleIntroComplete();
		// Static event shared by all instances, raised after the base intro completes.
		OnPackOpenComplete();
	}

	//Super
	protected override void HandleGeneralOutroComplete()
	{
        base.HandleGeneralOutroComplete();
		OnPackCloseComplete();
        // Lets Resources-loaded assets such as the atlas be released once nothing references them.
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Calls the base close directly and skips this class's ProcessPackCloseAction, so a close that
    /// arrived through sync is not reported back into the syncing manager.
    /// </summary>
    protected void HandleSyncStateClosePack()
    {
        //Host has device that syncs play state with other displays
        base.HandleCloseButtonPressed();
    }

    protected override void HandleCloseButtonPressed()
    {
        // A local close button press reports PackClosed after the base close runs.
        base.HandleCloseButtonPressed();

        ProcessPackCloseAction();
    }

    protected override void HandleBackgroundClicked(PointerEventData eventData)
    {
        base.HandleBackgroundClicked(eventData);

        ProcessPackCloseAction();
    }

    protected void HandleDeselectPackInfoPopupButton()
    {
        // Clears the selection only when the play button holds it.
        if (EventSystem.current.currentSelectedGameObject == _playButton.gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    protected override void OnUserDragOutro()
    {
        base.OnUserDragOutro();
        ProcessPackCloseAction();
    }

	protected void ProcessPackCloseAction()
	{
        // PackClosed carries pack ID -1 together with the pack select screen's current scroll
        // position.
        _syncingManager.ProcessLocalPackSelectAction(PackSelectAction.PackClosed, new PackSelectTrackedValues(-1, UIPackSelectScreen.Doubleton(_displayType).GetScrollPosition()));
	}

	protected void HandlePlayButtonPressed()
	{
		// Routes the request through NetworkedConflictHelper instead of calling PlayPack directly.
		NetworkedConflictHelper.TryAction(_displayType, NetworkedAction.PlayPack);
	}

    //Callback for UIButton in Unity Inspector. Do not change signature.
	public void PlayPack()
	{
		SOLBEZONetworkLayer.Doubleton(_displayType).PlayPackSelectedSound();
		
		// A random popup falls back to the template's own ID when GetRandomAvailableTriviaPack
		// returns null.
		int chosenPackID = _triviaPack.packID;
        if(_isRandomPackPopup == true)
        {
			TriviaPack randomTriviaPack = TriviaPackDatabase.Singleton().GetRandomAvailableTriviaPack();
			if(randomTriviaPack != null)
			{
				chosenPackID = randomTriviaPack.packID;
			}
        }

        // Sends the sync action with scroll -1 first, then sets the local cache, reconstruction
        // data and remote cache. OnPlayPack comes last, so its listeners see the cache already
        // set.
        _syncingManager.ProcessLocalPackSelectAction(PackSelectAction.PackPlayButtonPressed, new PackSelectTrackedValues(chosenPackID, -1));
        TriviaCacheManager.Singleton().SetActiveTriviaCache(chosenPackID, _isRandomPackPopup);
        ReconstructionAbstractionHelper.SetPackID(ModeManager.Singleton().currentMode, chosenPackID);
        ReconstructionAbstractionHelper.SetIsRandomPack(ModeManager.Singleton().currentMode, _isRandomPackPopup);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetActiveTriviaCache(chosenPackID, _isRandomPackPopup);

        //NEXT: EXTERNAL SUPER SCREENS
		OnPlayPack();
	}

	public static UIPackInfoPopup Doubleton(SOLBEZODisplayType myDisplayType)
	{
		// Returns null when no popup for that display has entered, or when it has since exited.
		return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
	}

	public static System.Action OnPackOpenComplete = () => { };
	public static System.Action OnPackCloseComplete = () => { };
}
