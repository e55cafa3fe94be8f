using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Per reward list draw state, saved to disk so repeats stay spread out across sessions.
/// </summary>
[System.Serializable]
public class StickerCache
{
	//rewardListID relates the list of stickers in a RewardTier to its cache.
	[SerializeField]
    protected int _rewardListID = 0;

	//This hash code allows us to detect when a change has been made to the RewardTier.
	[SerializeField]
	protected int _rewardListHash = 0;

	//This is separated into two lists to increase the odds that we draw a unique sticker. When we draw an unseen sticker from _unseenStickers,
	//that sticker is added to the _seenStickers list. When _unseenStickers becomes empty, we populate it with the _seenStickers and clear _seenStickers.
	//This way, a sticker might be seen multiple times, but there will always be at least as many stickers seen as there are stickers in the pool.
	[SerializeField]
	protected List<int> _unseenStickers = new List<int>();

	[SerializeField]
	protected List<int> _seenStickers = new List<int>();

	public StickerCache(StickerRewardList stickerRewardList)
	{
		_rewardListID = stickerRewardList.rewardListID;
		// The stored hash lets VerifyCache notice that the designer list changed after this cache
		// was saved.
		_rewardListHash = stickerRewardList.GetPrecalculatedHashCode();

		for (int i = 0; i < stickerRewardList.stickerRewardOptions.Count; ++i)
		{
			_unseenStickers.Add(stickerRewardList.stickerRewardOptions[i].stickerID);
		}

		ListHelper.Shuffle(_unseenStickers, new System.Random());
	}

	public int rewardListID
	{
		get { return _rewardListID; }
	}

	public int rewardListHash
	{
		get { return _rewardListHash; }
	}

	public int GetNextUnseenStickerID()
	{
		// Refill happens only when empty; with a pool of 0 stickers the refill stays empty and -1
		// is returned.
		if (_unseenStickers.Count <= 0)
			RefillUnseenStickers();

		return PullNextStickerID();
	}

	protected int PullNextStickerID()
	{
		if (_unseenStickers.Count > 0)
		{
			// Draws from the end of the already shuffled list; e.g. with unseen [4,7,2] it returns
			// 2 and seen becomes [2].
			int stickerID = _unseenStickers[_unseenStickers.Count - 1];
			ListHelper.Pop(_unseenStickers);
			_seenStickers.Add(stickerID);

			return stickerID;
		}

		Debug.LogError("Could not draw from unseen sticker cache because it is empty.");
		return -1;
	}

	protected void RefillUnseenStickers()
	{
		_unseenStickers.AddRange(_seenStickers);
		_seenStickers.Clear();
		// Reshuffled on every refill, so the order differs between passes over the pool.
		ListHelper.Shuffle(_unseenStickers, new System.Random());
	}

	public void MarkStickersAsSeen(int[] stickerIDs)
	{
		for (int i = 0; i < stickerIDs.Length; ++i)
		{
			MarkStickerAsSeen(stickerIDs[i]);
		}
	}

	/// <summary>
	/// An ID found in neither list only logs an error; an ID that is already seen is ignored
	/// quietly.
	/// </summary>
	protected void MarkStickerAsSeen(int stickerID)
	{
		if (_unseenStickers.Contains(stickerID))
		{
			_unseenStickers.Remove(stickerID);
			_seenStickers.Add(stickerID);
		}
		else if (!_seenStickers.Contains(stickerID))
		{
			Debug.LogError("The stickerID " + stickerID + " does not exist in this StickerCache.");
		}
	}

	//Detects changes to the config between serialization and run. Returns true if changes are detected.
	public bool VerifyCache(StickerRewardList stickerRewardList)
	{
		bool changeDetected = false;

		// Only a hash mismatch triggers the comparison, so editing the list without changing its
		// hash value goes undetected.
		if (_rewardListHash != stickerRewardList.GetPrecalculatedHashCode())
		{
			Debug.Log("Detected Change to Sticker List: " + stickerRewardList.listName);

			List<int> configStickerIDs = new List<int>();

			ReadOnlyCollection<StickerRewardData> stickerData = stickerRewardList.stickerRewardOptions;
			for (int i = 0; i < stickerData.Count; ++i)
			{
				configStickerIDs.Add(stickerData[i].stickerID);
			}

			// Drop cached IDs that are no longer in the config first, then strike every remaining
			// cached ID from configStickerIDs; whatever survives is new.
			if (RemoveMissingStickersFromCacheList(ref _unseenStickers, configStickerIDs))
				changeDetected = true;

			if (RemoveMissingStickersFromCacheList(ref _seenStickers, configStickerIDs))
				changeDetected = true;

			if (RemoveFoundStickerIDs(_unseenStickers, ref configStickerIDs))
				changeDetected = true;

			if (RemoveFoundStickerIDs(_seenStickers, ref configStickerIDs))
				changeDetected = true;

			if (configStickerIDs.Count > 0)
			{
				changeDetected = true;

				//New stickers are added to the _unseenStickers list and shuffled in with the rest.
				for (int i = 0; i < configStickerIDs.Count; ++i)
					_unseenStickers.Add(configStickerIDs[i]);
				
				ListHelper.Shuffle(_unseenStickers, new System.Random());
			}

			// Updated even when no IDs changed, so the same comparison is not rerun on the next
			// load.
			_rewardListHash = stickerRewardList.GetPrecalculatedHashCode();
		}

		return changeDetected;
	}

	protected bool RemoveMissingStickersFromCacheList(ref List<int> cacheList, List<int> unfoundStickerIDsInDatabase)
	{
		bool removedItems = false;

		List<int> cachedStickerIDs = new List<int>();
		// Iterates over a copy because cacheList is modified inside the loop.
		cachedStickerIDs.AddRange(cacheList);

		for (int i = 0; i < cachedStickerIDs.Count; ++i)
		{
			if (!unfoundStickerIDsInDatabase.Contains(cachedStickerIDs[i]))
			{
				// List.Remove deletes only the first occurrence of a duplicate ID.
				cacheList.Remove(cachedStickerIDs[i]);
				removedItems = true;
			}
		}

		return removedItems;
	}

	protected bool RemoveFoundStickerIDs(List<int> cacheList, ref List<int> unfoundStickerIDsInDatabase)
	{
		bool removedItems = false;

		for (int i = 0; i < cacheList.Count; ++i)
		{
			if (unfoundStickerIDsInDatabase.Remove(cacheList[i]))
			{
				removedItems = true;
			}
		}

		return removedItems;
	}
}
