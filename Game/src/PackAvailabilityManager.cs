/*
 * Tracks which trivia packs are free, VIP-only or unlocked, and stores unlock state in the iOS
 * keychain. Init caches the unlockable packs from the enabled database list, reads back each
 * stored unlock, then builds the free and VIP ID lists. Those lists are rebuilt whenever a new
 * unlock is added, so the unlocked set feeds both the free list and the per-pack availability
 * check. Unlock IDs can also be pushed to a paired device over the network layer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FSG.iOSKeychain;
using UnityEngine;

public class PackAvailabilityManager
{
    public const int PACKID_PUPPER = 4432;
    public const string KEYCHAIN_PACKUNLOCK_PREFIX = "PACKUNLOCK_";

    protected static PackAvailabilityManager _singleton;

    protected List<int> _freePackIDs = new List<int>();
    protected List<int> _vipPackIDs = new List<int>();
    protected List<TriviaPack> _unlockablePacks = new List<TriviaPack>();
    protected HashSet<int> _unlockedPackIDs = new HashSet<int>();

    /// <summary>
    /// The order matters: LoadUnlockSaveData walks _unlockablePacks, so the cache must be filled
    /// first. The final refresh still runs when no stored unlocks were found.
    /// </summary>
    public PackAvailabilityManager Init()
    {
        _singleton = this;
        CacheUnlockablePacks();
        LoadUnlockSaveData();
        RefreshFreeAndVIPPacks();
        return this;
    }

    protected void CacheUnlockablePacks()
    {
        // Only enabled packs are considered, so an unlockable pack that is disabled can never be
        // found by code or restored from the keychain.
        ReadOnlyCollection<TriviaPack> packList = TriviaPackDatabase.Singleton().enabledTriviaPacks;
        _unlockablePacks = new List<TriviaPack>();
        for(int i = 0; i < packList.Count; i++)
        {
            if(packList[i] != null && packList[i].isUnlockable)
            {
                _unlockablePacks.Add(packList[i]);
            }
        }
    }

    /// <summary>
    /// A pack counts as unlocked on load only if it is both currently unlockable and has a
    /// non-empty keychain entry. All matches go into one UnlockBonusPacks call, so the lists are
    /// rebuilt at most once here.
    /// </summary>
    protected void LoadUnlockSaveData()
    {
        List<int> packsToUnlock = new List<int>();
        for(int i = 0; i < _unlockablePacks.Count; i++)
        {
            if(PackIsUnlocked(_unlockablePacks[i].packID))
            {
                packsToUnlock.Add(_unlockablePacks[i].packID);
            }
        }
        if(packsToUnlock.Count > 0)
        {
            UnlockBonusPacks(packsToUnlock.ToArray());
        }
    }

    /// <summary>
    /// Returns the first unlockable pack whose code matches exactly (case-sensitive). A null or
    /// empty code matches nothing and yields null, even if a pack has an empty code.
    /// </summary>
    public TriviaPack GetPackUnlockedByCode(string unlockCode)
    {
        TriviaPack unlockedPack = null;
        for(int i = 0; i < _unlockablePacks.Count; i++)
        {
            if(!string.IsNullOrEmpty(unlockCode) && unlockCode == _unlockablePacks[i].unlockCode)
            {
                unlockedPack = _unlockablePacks[i];
                break;
            }
        }
        return unlockedPack;
    }

    /// <summary>
    /// Any non-empty stored value counts as unlocked; Debug_SavePackLocked writes an empty string,
    /// so that pack reads as locked again.
    /// </summary>
    public static bool PackIsUnlocked(int packID)
    {
        string keyChainValue = Keychain.GetValue(KEYCHAIN_PACKUNLOCK_PREFIX + packID);
        return !string.IsNullOrEmpty(keyChainValue);
    }

    public static void SavePackUnlock(int packID)
    {
        Keychain.SetValue(KEYCHAIN_PACKUNLOCK_PREFIX + packID, "OOHBABY", true);
    }

    /// <summary>
    /// This only rewrites the keychain. _unlockedPackIDs is not cleared, so packs stay available
    /// until the next Init.
    /// </summary>
    public void Debug_LockAllUnlockablePacks()
    {
        for(int i = 0; i < _unlockablePacks.Count; i++)
        {
            Debug_SavePackLocked(_unlockablePacks[i].packID);
        }
    }

    public static void Debug_SavePackLocked(int packID)
    {
        Keychain.SetValue(KEYCHAIN_PACKUNLOCK_PREFIX + packID, string.Empty, true);
    }

    public void RefreshFreeAndVIPPacks()
    {
        DetermineFreeAndVipPacks(TriviaPackDatabase.Singleton().GetEnabledPackIDList());
    }

    protected void DetermineFreeAndVipPacks(List<int> allPackIDs)
    {
        DetermineFreeAndVipPacksLocallyChosen(allPackIDs);
    }

    /// <summary>
    /// The free list is this month's configured IDs followed by every unlocked ID. An ID in both
    /// appears twice, which Contains below tolerates.
    /// </summary>
    protected void DetermineFreeAndVipPacksLocallyChosen(List<int> allPackIDs)
    {
        //Free
        _freePackIDs = new List<int>(MainController.Singleton().packAvailabilityConfig.GetFreePackIdsForThisMonth());
        foreach (int packId in _unlockedPackIDs)
        {
            _freePackIDs.Add(packId);
        }

        //VIP
        _vipPackIDs = new List<int>();

        for(int i = 0; i < allPackIDs.Count; i++)
        {
            TriviaPack curPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(allPackIDs[i]);
            // A pack is VIP when it exists, its stored ID matches the requested one, it is not
            // free this month, and it is not an unlockable pack. Unlockable packs are therefore
            // never VIP, even before they are unlocked.
            if(curPack != null && curPack.packID == allPackIDs[i] && !_freePackIDs.Contains(allPackIDs[i]) && !curPack.isUnlockable)
                _vipPackIDs.Add(curPack.packID);
        }
        
        // The random-pack art template's ID is always appended last, whether or not it is in the
        // enabled list.
        _vipPackIDs.Add(TriviaPackDatabase.Singleton().randomPackArtTemplate.packID);
    }

    /// <summary>
    /// Returns the live field, so callers share it. A refresh replaces the list, which leaves any
    /// reference kept earlier out of date.
    /// </summary>
    public List<int> GetFreePackIDs()
    {
        return _freePackIDs;
    }

    public List<int> GetVipPackIDs()
    {
        return _vipPackIDs;
    }

    public List<int> GetAllAvailablePackIDs()
    {
        List<int> allPackIDs = TriviaPackDatabase.Singleton().GetEnabledPackIDList();
        List<int> availablePackIDs = new List<int>();
        for(int i = 0; i < allPackIDs.Count; i++)
        {
            if(IsPackAvailable(allPackIDs[i]))
            {
                availablePackIDs.Add(allPackIDs[i]);
            }
        }
        return availablePackIDs;
    }

    public List<int> GetAllPackIDs()
    {
        return TriviaPackDatabase.Singleton().GetEnabledPackIDList();
    }

    /// <summary>
    /// HashSet.Add returns false for IDs already present, so the lists are rebuilt only when at
    /// least one ID is new. Example: with 7 already unlocked, UnlockBonusPacks(7, 7) returns false
    /// and skips the refresh.
    /// </summary>
    public bool UnlockBonusPacks(params int[] packIDs)
    {
        bool addedPack = false;
        for(int i = 0; i < packIDs.Length; i++)
        {
            addedPack |= _unlockedPackIDs.Add(packIDs[i]);
        }
        if(addedPack)
        {
            RefreshFreeAndVIPPacks();
        }
        return addedPack;
    }
    
    /// <summary>
    /// Unknown IDs are unavailable. Non-unlockable packs are always available, and unlockable ones
    /// only once they are in the unlocked set.
    /// </summary>
    public bool IsPackAvailable(int packID)
    {
        TriviaPack curPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(packID);
        return curPack != null && (!curPack.isUnlockable || _unlockedPackIDs.Contains(packID));
    }

    public void SyncUnlockedPacksToOtherDevice()
    {
        // Sends only when networking is active and the second display is not local to this device.
        if(SOLBEZO.IsNetworkLayerActive() && !SOLBEZO.HasLocalSecondaryDisplay())
        {
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSyncPackUnlocks(_unlockedPackIDs.ToArray());
        }
    }

    public static PackAvailabilityManager Singleton()
    {
        return _singleton;
    }
}
