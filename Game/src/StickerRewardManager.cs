using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Chooses reward tiers by round index and hands out stickers from the per list caches.
/// </summary>
public class StickerRewardManager : MonoBehaviour
{
    [SerializeField]
    private StickerRewardDatabase _stickerRewardDatabase = null;

    [SerializeField]
    protected StickerRewardTier _firstRoundStickerRewardTier = new StickerRewardTier(-1, string.Empty);
    [SerializeField]
    protected List<StickerRewardTier> _rampingStickerRewardTiers = new List<StickerRewardTier>();
    [SerializeField]
    protected List<StickerRewardTier> _loopingStickerRewardTiers = new List<StickerRewardTier>();

    protected List<StickerRewardList> _stickerRewardLists = null;
    protected List<StickerCache> _stickerCaches = null;

	protected static StickerRewardManager _singleton = null;

	private void Awake()
	{
		_singleton = this;

		// The database must be assigned in the inspector; Awake dereferences it unconditionally.
		_stickerRewardLists = _stickerRewardDatabase.GetStickerRewardLists();

		// Caches are loaded once, and only in play mode, so editor-time Awake calls do not touch
		// the save file.
		if(Application.isPlaying && _stickerCaches == null)
		{
			_stickerCaches = StickerCacheSerializer.DeserializeCacheData();

			if (_stickerCaches == null)
			{
				BuildStickerCaches();
				// Freshly built caches are written right away so the shuffled order persists.
				SaveCaches();
			}
			else
			{
				VerifyCaches();
			}
		}
	}

	public void BuildStickerCaches()
	{
		_stickerCaches = new List<StickerCache>();

		for (int i = 0; i < _stickerRewardLists.Count; ++i)
		{
			_stickerCaches.Add(new StickerCache(_stickerRewardLists[i]));
		}
	}

	//If anything changes between the Unity editor and the live build, verify that the cache is valid.
	//Since we seed these stickers ahead of time and deliver them one by one, it can be easy to forget
	//to update StickerCaches during development, so this method makes it safer.
	protected void VerifyCaches()
	{
		bool verificationChangesWereMade = false;
		
		//Find lists in the caches that are no longer in the serialized database and remove them.
		List<StickerCache> orphanedCaches = new List<StickerCache>();
		List<StickerRewardList> unfoundStickerRewardLists = new List<StickerRewardList>();
		unfoundStickerRewardLists.AddRange(_stickerRewardLists);
		for (int i = 0; i < _stickerCaches.Count; ++i)
		{
			if (unfoundStickerRewardLists.Find(list => list.rewardListID == _stickerCaches[i].rewardListID) == null)
				orphanedCaches.Add(_stickerCaches[i]);
		}
		if (orphanedCaches.Count > 0)
		{
			verificationChangesWereMade = true;
			for (int i = 0; i < orphanedCaches.Count; ++i)
				_stickerCaches.Remove(orphanedCaches[i]);
		}

		//For each cache type, verify that the contents have not been changed since last serialization.
		for (int i = 0; i < _stickerCaches.Count; ++i)
		{
			// First throws if a list ID is missing, but orphans were removed above so every
			// remaining cache has a matching list.
			if (_stickerCaches[i].VerifyCache(_stickerRewardLists.First(a => a.rewardListID == _stickerCaches[i].rewardListID)))
				verificationChangesWereMade = true;
		}

		//Find new reward lists and make them new caches.
		for (int i = 0; i < _stickerCaches.Count; ++i)
		{
			// The lists that still match no cache after this loop are the newly added ones.
			StickerRewardList listToRemove = unfoundStickerRewardLists.Find(list => list.rewardListID == _stickerCaches[i].rewardListID);
			if (listToRemove != null)
				unfoundStickerRewardLists.Remove(listToRemove);
		}
		if (unfoundStickerRewardLists.Count > 0)
		{
			verificationChangesWereMade = true;

			for (int i = 0; i < unfoundStickerRewardLists.Count; ++i)
			{
				_stickerCaches.Add(new StickerCache(unfoundStickerRewardLists[i]));
			}
		}

		//Reorder the cache so any future change is detected in a new and recognizable position.
		if (verificationChangesWereMade)
		{
			// Sorting by ID keeps the saved file order stable regardless of the order in which
			// caches were added.
			_stickerCaches = _stickerCaches.OrderBy(cache => cache.rewardListID).ToList();

			SaveCaches();
		}
	}

	public void SaveCaches()
	{
		StickerCacheSerializer.SerializeCacheData(_stickerCaches);
	}

	/// <summary>
	/// Negative index gives the first round tier; then ramping tiers in order; after that looping
	/// tiers cycle. E.g. 3 ramping and 2 looping: index 5 gives (5-3)%2 = 0, the first looping
	/// tier.
	/// </summary>
	public StickerRewardTier GetStickerRewardTier(int rewardTierIndex)
	{
		if(rewardTierIndex <= -1)
		{
			return _firstRoundStickerRewardTier;
		}
		else if(rewardTierIndex < _rampingStickerRewardTiers.Count)
		{
			return _rampingStickerRewardTiers[rewardTierIndex];
		}
		else if (_loopingStickerRewardTiers.Count > 0)
		{
			int loopingIndex = (rewardTierIndex - _rampingStickerRewardTiers.Count) % _loopingStickerRewardTiers.Count;

			return _loopingStickerRewardTiers[loopingIndex];
		}

		// Null when the index is past the ramping tiers and there are no looping tiers.
		return null;
	}

	public int GetStickerRewardFromCache(int rewardListID)
	{
		StickerCache cache = _stickerCaches.Find( cache_ => cache_.rewardListID == rewardListID);
		if (cache != null)
		{
			// The draw changes the cache but is not saved here; it persists only on a later
			// SaveCaches.
			return cache.GetNextUnseenStickerID();
		}

		Debug.LogError("The reward list ID " + rewardListID + " is not in the cache. Please reconfigure StickerRewardManager.prefab and re-save it. Make sure that reward tiers are referencing the right Reward Pools, as the IDs may have changed.");
		return -1;
	}

	public StickerRewardData GetStickerWithID(int stickerID)
	{
		return _stickerRewardDatabase.GetStickerWithID(stickerID);
	}

	public void MarkStickerIDsAsSeen(int[] stickerIDs, int rewardListID)
	{
		StickerCache cache = _stickerCaches.Find(a => a.rewardListID == rewardListID);
		if (cache != null)
		{
			cache.MarkStickersAsSeen(stickerIDs);
			// Saved on every mark so progress survives a crash.
			SaveCaches();
		}
		else
		{
			Debug.LogError("The reward list ID " + rewardListID + " is not in the cache. Please reconfigure StickerRewardManager.prefab and re-save it. Make sure that reward tiers are referencing the right Reward Pools, as the IDs may have changed.");
		}
	}

	/// <summary>
	/// Returns the most recent instance whose Awake ran; null before any Awake.
	/// </summary>
	public static StickerRewardManager Singleton()
	{
		return _singleton;
	}
}
