/*
 * Decides which pass governs play when two paired devices may each own one, and keeps the other
 * device informed. Local state comes from IAPProxy's last active product, and the peer's arrives
 * through SetOtherDevicePassInfo. GetActivePassIsMyOwn compares the two, and most queries (type,
 * time left, owner name, icon) branch on its answer. Init must run first: it subscribes Update,
 * which polls at the PassConfig interval and pushes the local pass to the peer whenever its type
 * differs from what was last sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PassManager
{
    /// <summary>
    /// Peer's pass as rebuilt from synced type and purchase date; null means the peer has no pass
    /// or it could not be resolved.
    /// </summary>
    protected IAPActiveProduct _pairedDeviceActiveProduct;
    /// <summary>
    /// Local pass type as of the last sync attempt; Update compares against it to decide when to
    /// resend.
    /// </summary>
    protected PassType _lastSyncedPassType;
    protected float _secondsWaitedToCheckPassTypeChanged;
    protected bool _showUnlockedPacksPopupOnEnterPackSelectScreen;
    /// <summary>
    /// Counts requests that need both devices; see
    /// SetShowUnlockedPacksPopupOnEnterPackSelectScreen.
    /// </summary>
    protected int _showUnlockedPacksPopupCastCounter;
    protected IAPProxy _iapProxy;

    public bool showUnlockedPacksPopupOnEnterPackSelectScreen
    {
        get { return _showUnlockedPacksPopupOnEnterPackSelectScreen; }
    }
    
    protected static PassManager _singleton;

    /// <summary>
    /// Every saved receipt is cleared for each pass type except None when the debug flag is on.
    /// Seeding _lastSyncedPassType afterwards keeps the first Update from syncing unless the type
    /// actually changes.
    /// </summary>
    public PassManager Init()
    {
        _singleton = this;
        
        _iapProxy = IAPProxy.Singleton();
        
        MainController.Singleton().OnUpdate += Update;
        
        if(DebugConfig.Singleton().GetDeletePassDataOnStart())
        {
            List<PassType> allPassTypes = EnumHelper.GetEnumAsList<PassType>();
            allPassTypes.Remove(PassType.None);
            for(int i = 0; i < allPassTypes.Count; i++)
            {
                ReceiptSaver.Clear(allPassTypes[i]);
            }
        }
        
        _lastSyncedPassType = GetLocalPassType();
        
        return this;
    }

    /// <summary>
    /// Unsubscribes the Update handler added in Init so this instance stops polling.
    /// </summary>
    public void Deinit()
    {
        MainController.Singleton().OnUpdate -= Update;
    }

    /// <summary>
    /// Elapsed time builds up across frames and the check runs once it reaches the configured
    /// delay. Example: delay 1 and frames of 0.4 fire on the third frame at 1.2, then reset to 0,
    /// dropping the extra 0.2.
    /// </summary>
    protected void Update(float deltaTime)
    {
        _secondsWaitedToCheckPassTypeChanged += deltaTime;
        if(_secondsWaitedToCheckPassTypeChanged >= MainController.Singleton().passConfig.checkPassTypeChangedDelay)
        {
            _secondsWaitedToCheckPassTypeChanged = 0f;
            
            IAPActiveProduct lastActiveProduct = _iapProxy.GetLastActiveProduct();
            if(_lastSyncedPassType != GetLocalPassType(lastActiveProduct))
            {
                SyncPassInfoToOtherDevice(lastActiveProduct);
            }
        }
    }

    /// <summary>
    /// When both devices are required, the value is applied only on the second such call. Example:
    /// the first call raises the counter to 1 with no change; the second raises it to 2, sets the
    /// flag and resets to 0. A direct call also resets the counter.
    /// </summary>
    public void SetShowUnlockedPacksPopupOnEnterPackSelectScreen(bool value, bool requireBothDevicesBeforeSettingValue)
    {
        if(!requireBothDevicesBeforeSettingValue)
        {
            _showUnlockedPacksPopupCastCounter = 0;
            _showUnlockedPacksPopupOnEnterPackSelectScreen = value;
        }
        else
        {
            _showUnlockedPacksPopupCastCounter++;
            if(_showUnlockedPacksPopupCastCounter > 1)
            {
                _showUnlockedPacksPopupCastCounter = 0;
                _showUnlockedPacksPopupOnEnterPackSelectScreen = value;
            }
        }
    }
    
    /// <summary> Sets up the pass purchase animation, resets Pass stuff, and syncs to the other device. </summary>
    public void PrepareGameForPassRewardSequence(SOLBEZODisplayType displayType)
    {
        SetShowUnlockedPacksPopupOnEnterPackSelectScreen(true, false);
        // Both helpers act on the current mode, so the popup flag and the purchase animation
        // screen are set for the mode in use at this moment.
        ReconstructionAbstractionHelper.SetShouldShowAllPacksUnlockedPopup(ModeManager.Singleton().currentMode, true);
        ReconstructionAbstractionHelper.SetScreenToPassPurchaseAnim(ModeManager.Singleton().currentMode);
        
        //If this is the last device to be set up
        if(!SOLBEZO.HasLocalSecondaryDisplay())
        {
            if(SOLBEZO.IsNetworkLayerActive())
            {
                //Sync information
                SyncPassInfoToOtherDevice();
                SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen();
            }
            // Recording that a pass was held lets AttemptToShowPassExpiredPopup show its popup
            // once after the pass lapses.
            MainController.Singleton().passConfig.prevHasLocalPassCheckPref.SetValue(true);
        }
    }

    /// <summary>
    /// The binary date matches what SyncPassInfoToOtherDevice sends via ToBinary. None, a missing
    /// IAPConfig, or a type with no store item all leave the peer with no product; the last two
    /// also log an error.
    /// </summary>
    public void SetOtherDevicePassInfo(PassType passType, long purchaseDateBinary)
    {
        DateTime purchaseDate = DateTime.FromBinary(purchaseDateBinary);
        
        if(passType == PassType.None)
        {
            _pairedDeviceActiveProduct = null;
        }
        else if(IAPConfig.Singleton() != null)
        {
            IAPStoreItem iapSI = IAPConfig.Singleton().GetProduct(passType);
            if(iapSI != null)
            {
                _pairedDeviceActiveProduct = new IAPActiveProduct(iapSI, purchaseDate, passType, string.Empty);
            }
            else
            {
                Debug.LogError("Cannot find pass type " + passType + " in IAPConfig.");
                _pairedDeviceActiveProduct = null;
            }
        }
        else
        {
            Debug.LogError("IAPConfig.Singleton() is null.");
            _pairedDeviceActiveProduct = null;
        }
    }

    public IAPActiveProduct GetLastActiveProduct()
    {
        return _iapProxy.GetLastActiveProduct();
    }
    
    public bool HasLocalPass()
    {
        return _iapProxy.HasActivePurchase();
    }

    /// <summary>
    /// When the local pass wins, the answer comes from the proxy's active-purchase check. Otherwise
    /// it needs a peer product whose type is not None.
    /// </summary>
    public bool HasActivePass(IAPActiveProduct lastActiveProduct)
    {
        if(GetActivePassIsMyOwn(lastActiveProduct))
        {
            return HasLocalPass();
        }
        else
        {
            return _pairedDeviceActiveProduct != null && _pairedDeviceActiveProduct.passType != PassType.None;
        }
    }

    public bool HasActivePass()
    {
        return HasActivePass(_iapProxy.GetLastActiveProduct());
    }
    
    /// <summary>
    /// Returns "your" or "this device" only on the primary display when the pass is local and the
    /// caller asks to avoid the name. Otherwise the local device name is used if the second display
    /// is local or the pass is local, and the connected peer's display name is used if not.
    /// possessive appends "'s".
    /// </summary>
    public string GetActivePassOwnerDeviceName(SOLBEZODisplayType displayType, bool possessive, IAPActiveProduct lastActiveProduct, bool dontUseNameIfItsMyDevice = false)
    {
        string possessiveStr = string.Empty;
        bool activePassIsMyOwn = GetActivePassIsMyOwn(lastActiveProduct);
        if(possessive)
        {
            possessiveStr = "'s";
        }

        if (activePassIsMyOwn && dontUseNameIfItsMyDevice && displayType == SOLBEZODisplayType.Primary)
        {
            if (possessive)
            {
                return "your";
            }
            else
            {
                return "this device";
            }
        }
         
        if(SOLBEZO.HasLocalSecondaryDisplay() || activePassIsMyOwn)
        {
            return DeviceHelper.GetDeviceName() + possessiveStr;
        }
        else
        {
            return SOLBEZO.GetConnectedDeviceOption().deviceDisplayName + possessiveStr;
        }
    }
    
    public string GetActivePassOwnerDeviceName(SOLBEZODisplayType displayType, bool possessive, bool dontUseNameIfItsMyDevice = false)
    {
        return GetActivePassOwnerDeviceName(displayType, possessive, _iapProxy.GetLastActiveProduct(), dontUseNameIfItsMyDevice);
    }

    /// <summary>
    /// The first flag is true only when the pass belongs to the connected peer; a local second
    /// display or a local pass both give false.
    /// </summary>
    public void SetupPassOwnerDeviceIcon(DeviceIcon deviceIcon, IAPActiveProduct lastActiveProduct)
    {
        if(SOLBEZO.HasLocalSecondaryDisplay() || GetActivePassIsMyOwn(lastActiveProduct))
        {
            deviceIcon.SetupDeviceIcon(false, false, false);
        }
        else
        {
            deviceIcon.SetupDeviceIcon(true, false, false);
        }
    }
    
    public void SetupPassOwnerDeviceIcon(DeviceIcon deviceIcon)
    {
        SetupPassOwnerDeviceIcon(deviceIcon, _iapProxy.GetLastActiveProduct());
    }

    public string GetMyPassTypeName()
    {
        return GetPassTypeString(GetActivePassType());
    }

    /// <summary>
    /// Rules apply in order: matching types, premium, Lifetime, a missing pass, then longer time
    /// left. With matching types the later purchase date wins, and equal dates go to the Input-role
    /// device. This includes two None types with default dates.
    /// </summary>
    public bool GetActivePassIsMyOwn(IAPActiveProduct lastActiveProduct)
    {
        PassType localPassType = GetLocalPassType(lastActiveProduct);
        DateTime localPurchaseDate = GetLocalPassPurchaseDate(lastActiveProduct);
        PassType pairedDevicePassType = PassType.None;
        DateTime pairedDevicePurchaseDate = new DateTime();
        if(_pairedDeviceActiveProduct != null)
        {
            pairedDevicePassType = _pairedDeviceActiveProduct.passType;
            pairedDevicePurchaseDate = _pairedDeviceActiveProduct.GetPassPurchaseTimeStamp();
        }
        
        if(localPassType == pairedDevicePassType)
        {
            if(localPurchaseDate == pairedDevicePurchaseDate)
            {
                return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input;
            }
            else
            {
                return localPurchaseDate > pairedDevicePurchaseDate;
            }
        }

        //Prioritize premium for either device (it's valid in all 3 scenarios)
        if(IsPremiumPass(localPassType))
        {
            return true;
        }
        else if(IsPremiumPass(pairedDevicePassType))
        {
            return false;
        }

        //Prioritize Lifetime for either device (it only happens if one device has lifetime but not the other)
        if(localPassType == PassType.Lifetime)
        {
            return true;
        }
        else if(pairedDevicePassType == PassType.Lifetime)
        {
            return false;
        }

        //This device has no active pass
        if(localPassType == PassType.None)
        {
            return false;
        }
        //Other device has no active pass
        else if(pairedDevicePassType == PassType.None)
        {
            return true;
        }
        
        //Both devices have active passes but they do not match, defer to which is going to last longer

        if(lastActiveProduct == null)
        {
            return false;
        }

        if(_pairedDeviceActiveProduct == null)
        {
            return true;
        }
        
        TimeSpan localPassTimeLeft = lastActiveProduct.GetTimeRemaining();
        TimeSpan pairedDevicePassTimeLeft = _pairedDeviceActiveProduct.GetTimeRemaining();

        // Example: a local ThreeDay pass with 10h left against a peer OneDay with 20h left gives a
        // negative result, so the peer's pass is the active one.
        int comparison = TimeSpan.Compare(localPassTimeLeft, pairedDevicePassTimeLeft);

        if(comparison == 0)
        {
            return ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input;
        }
        else if(comparison > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public bool GetActivePassIsMyOwn()
    {
        return GetActivePassIsMyOwn(_iapProxy.GetLastActiveProduct());
    }

    /// <summary>
    /// A local product that exists while the proxy reports no active purchase (such as an expired
    /// pass) yields None rather than its stored type.
    /// </summary>
    public PassType GetActivePassType(IAPActiveProduct lastActiveProduct)
    {
        if(GetActivePassIsMyOwn(lastActiveProduct))
        {
            if(_iapProxy.HasActivePurchase())
            {
                return lastActiveProduct.passType;
            }
            else
            {
                return PassType.None;
            }
        }
        else
        {
            if(_pairedDeviceActiveProduct != null)
            {
                return _pairedDeviceActiveProduct.passType;
            }
            else
            {
                return PassType.None;
            }
        }
    }
    
    public PassType GetActivePassType()
    {
        return GetActivePassType(_iapProxy.GetLastActiveProduct());
    }

    /// <summary>
    /// Falls back to a zero TimeSpan whenever the chosen device has no usable pass, using the same
    /// branching as GetActivePassType.
    /// </summary>
    public TimeSpan GetActivePassTimeRemaining(IAPActiveProduct lastActiveProduct)
    {
        if(GetActivePassIsMyOwn(lastActiveProduct))
        {
            if(_iapProxy.HasActivePurchase())
            {
                return lastActiveProduct.GetTimeRemaining();
            }
            else
            {
                return new TimeSpan();
            }
        }
        else
        {
            if(_pairedDeviceActiveProduct != null)
            {
                return _pairedDeviceActiveProduct.GetTimeRemaining();
            }
            else
            {
                return new TimeSpan();
            }
        }
    }
    
    public TimeSpan GetActivePassTimeRemaining()
    {
        return GetActivePassTimeRemaining(_iapProxy.GetLastActiveProduct());
    }

    public PassType GetLocalPassType(IAPActiveProduct lastActiveProduct)
    {
        if(lastActiveProduct == null)
        {
            return PassType.None;
        }
        else
        {
            return lastActiveProduct.passType;
        }
    }
    
    public PassType GetLocalPassType()
    {
        return GetLocalPassType(_iapProxy.GetLastActiveProduct());
    }

    /// <summary>
    /// A null product gives default(DateTime), the earliest possible value, so any real purchase
    /// date compares later in GetActivePassIsMyOwn.
    /// </summary>
    public DateTime GetLocalPassPurchaseDate(IAPActiveProduct lastActiveProduct)
    {
        if(lastActiveProduct == null)
        {
            return new DateTime();
        }
        else
        {
            return lastActiveProduct.GetPassPurchaseTimeStamp();
        }
    }
    
    public DateTime GetLocalPassPurchaseDate()
    {
        return GetLocalPassPurchaseDate(_iapProxy.GetLastActiveProduct());
    }

    public PassType GetPairedDevicePassType()
    {
        if(_pairedDeviceActiveProduct == null)
        {
            return PassType.None;
        }
        else
        {
            return _pairedDeviceActiveProduct.passType;
        }
    }

    /// <summary>
    /// Text labels for display; a type without a case here returns "Not Implemented".
    /// </summary>
    public static string GetPassTypeString(PassType passType)
    {
        switch(passType)
        {
            case PassType.None:
                return "None";
            case PassType.OneDay:
                return "One Day";
            case PassType.ThreeDay:
                return "Three Day";
            case PassType.ThirtyDay:
                return "Thirty Day";
            case PassType.Lifetime:
                return "Lifetime";
            case PassType.PremiumX1:
                return "Premium X1 Purchase";
            case PassType.PremiumSteam:
                return "Premium Steam Purchase";
            case PassType.PremiumMacAppStore:
                return "Premium Mac Purchase";
            case PassType.PremiumAppleTVAppStore:
                return "Premium AppleTV Purchase";
        }
        return "Not Implemented";
    }

    /// <summary>
    /// Only these four types count as premium; they outrank every other type in
    /// GetActivePassIsMyOwn.
    /// </summary>
    public static bool IsPremiumPass(PassType passType)
    {
        switch(passType)
        {
            case PassType.PremiumX1:
            case PassType.PremiumSteam:
            case PassType.PremiumMacAppStore:
            case PassType.PremiumAppleTVAppStore:
                return true;
            default:
                return false;
        }
    }

    public static bool IsSteamBuild()
    {
        return LorriNorBuildSettings.Singleton().isSteamBuild;
    }

    public void SyncPassInfoToOtherDevice(IAPActiveProduct lastActiveProduct)
    {
        // The type is recorded before the send check, so a sync that cannot be sent is not retried
        // by Update until the local type changes again.
        _lastSyncedPassType = GetLocalPassType(lastActiveProduct);
        
        if(SOLBEZO.IsNetworkLayerActive() && !SOLBEZO.HasLocalSecondaryDisplay())
        {
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSyncPassInfo(_lastSyncedPassType, GetLocalPassPurchaseDate(lastActiveProduct).ToBinary());
        }
        else if(DebugConfig.Singleton().GetLogMonetizationSystems())
        {
            Debug.Log("Cannot sync pass settings via connection type: " + SOLBEZO.GetActiveConnectionType().ToString());
        }
    }

    public void SyncPassInfoToOtherDevice()
    {
        SyncPassInfoToOtherDevice(_iapProxy.GetLastActiveProduct());
    }

    /// <returns>Returns ScreenFlowStatePassExpirationPopup only if it was pushed on the stack by this call.</returns>
    public ScreenFlowStatePassExpirationPopup AttemptToShowPassExpiredPopup(SOLBEZODisplayType displayType)
    {
        ScreenFlowStatePassExpirationPopup screenFlowState = null;
        // Shown only on the primary display, with no local pass, the saved flag set, and no
        // expiration popup already stacked. Clearing the flag afterwards means it appears once per
        // lapse.
        if(displayType == SOLBEZODisplayType.Primary && !HasLocalPass() && MainController.Singleton().passConfig.prevHasLocalPassCheckPref.LoadValue() && !ScreenFlowStateMachine.Doubleton(displayType).ScreenIsInStack<ScreenFlowStatePassExpirationPopup>())
        {
            screenFlowState = new ScreenFlowStatePassExpirationPopup();
            ScreenFlowStateMachine.Doubleton(displayType).PushState(screenFlowState);
            if(SOLBEZO.IsNetworkLayerActive())
            {
                SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallPushGameStatePassExpirationPopup();
            }
            MainController.Singleton().passConfig.prevHasLocalPassCheckPref.SetValue(false);
        }
        return screenFlowState;
    }

    public static PassManager Singleton()
    {
        return _singleton;
    }
}
