/*
 * Builds the pack selection buttons for one display, deciding which packs appear, which prefab
 * each uses and which grid holds it from the pass state read once in SetupAllPackButtons.
 * SetupAllPackButtons must run first, because it stores the display type, the screen and the two
 * pass flags that every later setup step, prefab choice and click handler reads. Each pack ID goes
 * through AddPackButton. It resolves the ID to a TriviaPack, instantiates a button under a grid,
 * and registers the button with the UIPackSelectScreen. It also attaches a click listener that
 * raises OnPackButtonPressed or OnLockedPackButtonPressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class PackButtonAdder : RectTransformBehaviour
{
    #region Protected Fields
    [Header("Pack Button Prefab References")]
    [SerializeField] protected PackSelectButton _freePackButtonPrefab;
    [SerializeField] protected PackSelectButton _lockedPackButtonPrefab;
    [SerializeField] protected PackSelectButton _gildedPackButtonPrefab;
    [Header("Pack Button Grid References")]
    [SerializeField] protected UnityEngine.UI.GridLayoutGroup _freePackButtonGrid;
    [SerializeField] protected UnityEngine.UI.GridLayoutGroup _lockedPackButtonGrid;
    [SerializeField] protected UnityEngine.UI.GridLayoutGroup _unlockedPackButtonGrid;
    [Header("Grid Settings")]
    [SerializeField][FormerlySerializedAs("_x1GridPadding")] protected RectOffset _premiumGridPadding;
    [Header("Scroll Rect Premium Platform Resize")]
    [SerializeField] protected RectTransform _scrollRect;
    /// <summary>
    /// Becomes the scroll rect's top offset under the same pass condition, and only in the Input
    /// device role.
    /// </summary>
    [SerializeField][FormerlySerializedAs("_x1TyperDistanceFromTop")] protected float _premiumTyperDistanceFromTop;
    [Header("Banner Object References")]
    [SerializeField] protected RectTransform _freePackBannerArtContainer;
    [SerializeField] protected RectTransform _freePackBannerTracker;
    [SerializeField] protected RectTransform _bufferZone;
    [SerializeField] protected RectTransform _unlockedPackBannerArtContainer;
    [SerializeField] protected RectTransform _unlockedPackBannerTracker;

    protected UIPackSelectScreen _packSelectScreen;
    /// <summary>
    /// Set in SetupAllPackButtons from the last active product. It decides whether the locked or
    /// the unlocked grid is shown and whether VIP buttons route to the locked handler.
    /// </summary>
    protected bool _hasActivePass;
    protected bool _hasPremiumPurchase;
    #endregion // Protected Fields

    #region Events
    /// <summary>
    /// Default no-op delegates, so raising either event with no subscriber does not throw.
    /// </summary>
    public Action<TriviaPack> OnPackButtonPressed = obj => {};
    public Action OnLockedPackButtonPressed = () => {};
    #endregion // Events

    #region Properties
    public GridLayoutGroup freePackButtonGrid { get { return _freePackButtonGrid; } }
    public bool hasPremiumPurchase { get { return _hasPremiumPurchase; } }
    #endregion // Properties

    #region Public Methods
    public void SetupAllPackButtons(SOLBEZODisplayType displayType, UIPackSelectScreen packSelectScreen)
    {
        _displayType = displayType;
        _packSelectScreen = packSelectScreen;
        
        // Both pass flags are derived from this one product, so the flags always describe the same
        // purchase.
        IAPActiveProduct lastProduct = PassManager.Singleton().GetLastActiveProduct();
        PassType lastPassType = PassManager.Singleton().GetActivePassType(lastProduct);
        _hasActivePass = PassManager.Singleton().HasActivePass(lastProduct);
        _hasPremiumPurchase = PassManager.IsPremiumPass(lastPassType);

        // Grid setup reads both pass flags, so it has to run after they are assigned above and
        // before any button is added.
        SetupGridDimensions();
        ActivatePackButtonGrids();

        // A premium purchase hides the banners and fills only the unlocked grid with every
        // available pack. Otherwise free packs are always added, followed by the VIP packs as
        // either unlocked or locked buttons.
        if (_hasPremiumPurchase)
        {
            HideBannerObjects();
            SetupUnlockedPackButtons();
        }
        else
        {
            SetupFreePackButtons();
            if (_hasActivePass)
            {
                SetupUnlockedPackButtons();
            }
            else
            {
                SetupLockedPackButtons();
            }
        }
    }
    #endregion // Public Methods

    #region Protected Methods
    protected void SetupGridDimensions()
    {
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            // In the Input role, the free and locked grids lay out in 2 columns; in other roles
            // they use 2 rows, so the grids grow in the other direction.
            _freePackButtonGrid.constraint = _lockedPackButtonGrid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        }
        else
        {
            _freePackButtonGrid.constraint = _lockedPackButtonGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        }

        _freePackButtonGrid.constraintCount = _lockedPackButtonGrid.constraintCount = 2;

        if (_hasActivePass && _hasPremiumPurchase)
        {
            _unlockedPackButtonGrid.padding = _premiumGridPadding;
            if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
            {
                _scrollRect.offsetMax = new Vector2(_scrollRect.offsetMax.x, _premiumTyperDistanceFromTop);
            }
        }
    }

    protected void ActivatePackButtonGrids()
    {
        // The locked and unlocked grids are exclusive, and only the active-pass flag toggles them.
        _lockedPackButtonGrid.gameObject.SetActive(!_hasActivePass);
        _unlockedPackButtonGrid.gameObject.SetActive(_hasActivePass);
    }

    protected void SetupFreePackButtons()
    {
        List<int> allFreePacks = PackAvailabilityManager.Singleton().GetFreePackIDs();

        for (int i = 0; i < allFreePacks.Count; ++i)
        {
            AddPackButton(allFreePacks[i], false);
        }

        // The grids place buttons in pairs, so an odd count gets one balloon filler to complete
        // the last pair. For example, 5 registered buttons gives 5 % 2 == 1, so one filler is
        // added. The count is the screen's whole registered list, not just this loop.
        if (_packSelectScreen.GetPackButtonListCount() % 2 == 1)
        {
            _packSelectScreen.monetizationUI.AddNewBalloonFiller(_freePackButtonGrid.transform);
        }
    }

    protected void SetupUnlockedPackButtons()
    {
        List<int> allUnlockedPacks = new List<int>();
        if (_hasPremiumPurchase)
        {
            // Premium shows all available packs plus the random pack template's ID appended last.
            // AddPackButton recognises that ID and uses the template directly.
            allUnlockedPacks.AddRange(PackAvailabilityManager.Singleton().GetAllAvailablePackIDs());
            allUnlockedPacks.Add(TriviaPackDatabase.Singleton().randomPackArtTemplate.packID);
        }
        else
        {
            allUnlockedPacks = PackAvailabilityManager.Singleton().GetVipPackIDs();
        }

        for (int i = 0; i < allUnlockedPacks.Count; ++i)
        {
            AddPackButton(allUnlockedPacks[i], true);
        }

        // The same parity rule applies, on this list's own count. For example, 7 available packs
        // plus the random pack makes 8, so no filler is added.
        if (allUnlockedPacks.Count % 2 == 1)
        {
            _packSelectScreen.monetizationUI.AddNewBalloonFiller(_unlockedPackButtonGrid.transform);
        }
    }

    protected void SetupLockedPackButtons()
    {
        List<int> allVipPacks = PackAvailabilityManager.Singleton().GetVipPackIDs();

        // In the Input role the grid has 2 columns, so the skew alternates per row: i % 4 of 0 or
        // 1 skews left, and 2 or 3 skews right. Indices 0,1 go left, 2,3 right, 4,5 left.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            for (int i = 0; i < allVipPacks.Count; ++i)
            {
                PackSelectButton newButton = AddPackButton(allVipPacks[i], true);
                // Null means the ID did not resolve. That pack is logged and skipped, and the loop
                // continues with the next one.
                if (newButton == null)
                {
                    Debug.LogError("Could not spawn pack button with ID " + allVipPacks[i]);
                }
                else if (i % 4 <= 1)
                {
                    newButton.SetAnchoredPosOffset(_packSelectScreen.monetizationUI.packButtonLeftSkewedOffset);
                }
                else
                {
                    newButton.SetAnchoredPosOffset(_packSelectScreen.monetizationUI.packButtonRightSkewedOffset);
                }
            }
        }
        else
        {
            // Other roles add the even-indexed packs first, all skewed left, then the odd-indexed
            // ones skewed right. Grid order therefore differs from list order: [a,b,c,d,e] becomes
            // a,c,e,b,d.
            for (int i = 0; i < allVipPacks.Count; i += 2)
            {
                PackSelectButton newButton = AddPackButton(allVipPacks[i], true);
                if (newButton == null)
                {
                    Debug.LogError("Could not spawn pack button with ID " + allVipPacks[i]);
                }
                else
                {
                    newButton.SetAnchoredPosOffset(_packSelectScreen.monetizationUI.packButtonLeftSkewedOffset);
                }
            }

            for (int i = 1; i < allVipPacks.Count; i += 2)
            {
                PackSelectButton newButton = AddPackButton(allVipPacks[i], true);
                if (newButton == null)
                {
                    Debug.LogError("Could not spawn pack button with ID " + allVipPacks[i]);
                }
                else
                {
                    newButton.SetAnchoredPosOffset(_packSelectScreen.monetizationUI.packButtonRightSkewedOffset);
                }
            }
        }
    }

    /// <summary>
    /// Resolves the ID to a pack. If none is found it logs and returns null without instantiating
    /// anything.
    /// </summary>
    protected PackSelectButton AddPackButton(int packID, bool isVipPack)
    {
        Debug.Log("Fetching pack with ID: " + packID);
        TriviaPack pack;

        // The random pack template is matched by its ID and used as the pack itself instead of
        // being looked up in the database.
        if (packID == TriviaPackDatabase.Singleton().randomPackArtTemplate.packID)
        {
            pack = TriviaPackDatabase.Singleton().randomPackArtTemplate;
        }
        else
        {
            pack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(packID);
        }
        
        if (pack == null)
        {
            Debug.LogError("Could not find pack with id " + packID);
            return null;
        }

        // The set-top-box flag is computed on each call from the display type's product category.
        bool isSetTopBox = ScreenFlowStateMachine.Doubleton(_displayType).productCategory == SOLBEZOProductCategory.SetTopBox;
        return AddPackButton(pack, isSetTopBox, isVipPack);
    }

    protected PackSelectButton AddPackButton(TriviaPack pack, bool isVipPack)
    {
        bool isSetTopBox = ScreenFlowStateMachine.Doubleton(_displayType).productCategory == SOLBEZOProductCategory.SetTopBox;
        return AddPackButton(pack, isSetTopBox, isVipPack);
    }

    /// <summary>
    /// Prefab and grid choice: with an active pass and premium, the free prefab goes in the
    /// unlocked grid. With an active pass only, the gilded prefab goes in the unlocked grid for VIP
    /// packs and the free grid otherwise. With no active pass, the locked prefab goes in the locked
    /// grid for VIP packs, and the free prefab goes in the free grid otherwise.
    /// </summary>
    protected PackSelectButton AddPackButton(TriviaPack pack, bool isSetTopBox, bool isVipPack)
    {
        PackSelectButton packButton = null;
        if (_hasActivePass)
        {
            if (_hasPremiumPurchase)
            {
                packButton = Instantiate(_freePackButtonPrefab, _unlockedPackButtonGrid.transform, false);
            }
            else if (isVipPack)
            {
                packButton = Instantiate(_gildedPackButtonPrefab, _unlockedPackButtonGrid.transform, false);
            }
            else
            {
                packButton = Instantiate(_gildedPackButtonPrefab, _freePackButtonGrid.transform, false);
            }
        }
        else
        {
            if (isVipPack)
            {
                packButton = Instantiate(_lockedPackButtonPrefab, _lockedPackButtonGrid.transform, false);
            }
            else
            {
                packButton = Instantiate(_freePackButtonPrefab, _freePackButtonGrid.transform, false);
            }
        }

        packButton.SetDisplayType(_displayType);
        packButton.SetPackButtonVisuals(pack, isVipPack, _hasActivePass);
        RegisterPackButton(packButton, isSetTopBox);
        return packButton;
    }

    protected void RegisterPackButton(PackSelectButton packButton, bool isSetTopBox)
    {
        // Locked routing depends on membership in the VIP ID list plus the pass flag, not on the
        // isVipPack argument. A VIP pack without an active pass gets the locked handler.
        if (PackAvailabilityManager.Singleton().GetVipPackIDs().Contains(packButton.triviaPack.packID) && !_hasActivePass)
        {
            packButton.packUIButton.onClick.AddListener(HandleLockedPackButtonPressed);
        }
        else
        {
            // The lambda captures the button and reads triviaPack at click time.
            packButton.packUIButton.onClick.AddListener(() =>
            {
                HandlePackButtonPressed(packButton.triviaPack);
            });
        }

        // Outside set-top boxes, the button's visual transition is turned off. On set-top boxes
        // the transition is kept, and the first button registered becomes the selected one, since
        // selectedPackButton is null only until then.
        if (!isSetTopBox)
        {
            packButton.packUIButton.transition = Selectable.Transition.None;
        }
        else if (_packSelectScreen.selectedPackButton == null)
        {
            _packSelectScreen.SetSelectedPackButton(packButton);
        }

        // Every button is added to the screen's list whichever branch ran above;
        // SetupFreePackButtons counts this list for its filler check.
        _packSelectScreen.AddPackButtonToList(packButton);
    }

    protected void HandlePackButtonPressed(TriviaPack pack)
    {
        OnPackButtonPressed(pack);
    }

    protected void HandleLockedPackButtonPressed()
    {
        OnLockedPackButtonPressed();
    }

    /// <summary>
    /// For the premium layout, this hides the free grid, both banners and their trackers, and the
    /// buffer zone, leaving only the unlocked grid visible.
    /// </summary>
    protected void HideBannerObjects()
    {
        _freePackButtonGrid.gameObject.SetActive(false);
        _freePackBannerArtContainer.gameObject.SetActive(false);
        _freePackBannerTracker.gameObject.SetActive(false);
        _bufferZone.gameObject.SetActive(false);
        _unlockedPackBannerArtContainer.gameObject.SetActive(false);
        _unlockedPackBannerTracker.gameObject.SetActive(false);
    }
    #endregion // Protected Methods
}
