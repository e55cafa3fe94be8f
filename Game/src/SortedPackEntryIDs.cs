/*
 * Keeps one list of entry IDs per difficulty from DifficultyConfig's minimum to its maximum,
 * stored in a serialized list whose slot is the difficulty minus the cached minimum. Clear, run by
 * the constructor, reads that range and allocates empty slots. Every per-difficulty method goes
 * through GetIDListAtDifficulty to map a difficulty to its slot. The lists act like queues: IDs
 * are appended, GetNextID peeks at the front, and RemoveNextID or the flush methods take from the
 * front. VerifySortedPackEntryIDs checks the stored IDs against a list of entries and moves or
 * drops any that do not match.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Maintains an array of trivia pack entry IDs that are sorted by difficulty.
/// </summary>
[Serializable]
public class SortedPackEntryIDs
{
	[Serializable]
	protected class SerializableIDList
	{
		public List<int> idList = new List<int>();
	}
	

	/// <summary>
	/// The range is captured at Clear and serialized with the lists, so later DifficultyConfig
	/// changes do not affect the mapping until Clear runs again.
	/// </summary>
	[SerializeField]
	protected int _cachedMinDifficulty;
	[SerializeField]
	protected int _cachedMaxDifficulty;

	[SerializeField]
	protected List<SerializableIDList> _idsSortedByDifficulty = new List<SerializableIDList>();

	public SortedPackEntryIDs()
	{
		Clear();
	}

	public void AddTriviaPackEntries(List<TriviaPackEntry> triviaPackEntries)
	{
		for (int i=0; i < triviaPackEntries.Count; i++)
		{
			if (triviaPackEntries[i] != null)
			{
				AddTriviaPackEntryData(triviaPackEntries[i]);
			}
		}
	}

	public void AddTriviaPackEntryData(TriviaPackEntry triviaPackEntry)
	{
		AddIDToDifficulty(triviaPackEntry.entryID, triviaPackEntry.difficulty);
	}

	public void AddTriviaPackEntryIDs(List<int> entryIDs, int difficulty)
	{
		for (int i = 0; i < entryIDs.Count; i++)
		{
			AddIDToDifficulty(entryIDs[i], difficulty);
		}
	}

	/// <summary>
	/// There is no duplicate check, so adding an ID twice stores it twice.
	/// </summary>
	public void AddIDToDifficulty(int entryID, int difficulty)
	{
		this.GetIDListAtDifficulty(difficulty).Add(entryID);
	}

	public int GetNextID(int difficulty)
	{
		// Peeks without removing; -1 signals an empty difficulty.
		if (this.GetIDListAtDifficulty(difficulty).Count > 0)
		{
			return this.GetIDListAtDifficulty(difficulty)[0];
		}
		return -1;
	}

	public bool DifficultyContainsID(int entryID, int difficulty)
	{
		return this.GetIDListAtDifficulty(difficulty).Contains(entryID);
	}

	public void RemoveNextID(int difficulty)
	{
		// Takes the front ID; List.RemoveAt throws on an empty list, so check GetNextID or
		// GetIDListCount first.
		this.GetIDListAtDifficulty(difficulty).RemoveAt(0);
	}

	public bool RemoveIDFromDifficulty(int entryID, int difficulty)
	{
		return this.GetIDListAtDifficulty(difficulty).Remove(entryID);
	}


	protected List<int> GetIDListAtDifficulty(int difficulty)
	{
		// Logs out-of-range difficulties but does not return early. With a minimum of 1,
		// difficulty 3 maps to slot 2.
		if (difficulty < _cachedMinDifficulty)
		{
			Debug.LogError("Difficulty "+difficulty+" is below the min supported difficulty of "+_cachedMinDifficulty);
		}
		else if (difficulty > _cachedMaxDifficulty)
		{
			Debug.LogError("Difficulty "+difficulty+" is above the max supported difficulty of "+_cachedMaxDifficulty);
		}
		difficulty = difficulty - _cachedMinDifficulty;
		return _idsSortedByDifficulty[difficulty].idList;
	}

	public int GetIDListCount(int difficulty)
	{
		return this.GetIDListAtDifficulty(difficulty).Count;
	}

	public List<int> FlushIDsAtDifficulty(int difficulty, int amountToFlush)
	{
		List<int> outList = new List<int>();
		List<int> sourceList = GetIDListAtDifficulty(difficulty);

		if (sourceList.Count > 0)
		{
			// The amount is clamped between 1 and one less than the list size; with 5 IDs, a
			// request of 10 takes 4 and a request of 0 takes 1.
			int safeAmountToFlush = Mathf.Clamp(amountToFlush, 1, sourceList.Count - 1);
			Debug.LogFormat("list count: {0}\nsafe amount to flush: {1}", sourceList.Count, safeAmountToFlush);
			outList = sourceList.GetRange(0, safeAmountToFlush);
			sourceList.RemoveRange(0, safeAmountToFlush);
		}

		return outList;
	}

	public List<int> FlushIDsAtDifficulty(int difficulty)
	{
		List<int> outList = new List<int>();
		// The IDs are copied into a new list before clearing, so the returned IDs survive the
		// clear.
		outList.AddRange(this.GetIDListAtDifficulty(difficulty));
		this.GetIDListAtDifficulty(difficulty).Clear();
		return outList;
	}

	public void Clear()
	{
		_cachedMinDifficulty = DifficultyConfig.Singleton().minDifficulty;
		_cachedMaxDifficulty = DifficultyConfig.Singleton().maxDifficulty;
		
		// Rebuilds the slots for the current range and discards all stored IDs; a range of 1 to 3
		// gives three empty lists.
		_idsSortedByDifficulty.Clear();
		for (int i = _cachedMinDifficulty; i <= _cachedMaxDifficulty; i++)
		{
			_idsSortedByDifficulty.Add(new SerializableIDList());
		}
	}

	public void ShuffleAllDifficulties()
	{
		for (int i = 0; i < this._idsSortedByDifficulty.Count; i++)
		{
			ListHelper.Shuffle<int>(this._idsSortedByDifficulty[i].idList, new System.Random());
		}
	}

	public void ShuffleDifficulty(int difficulty)
	{
		ListHelper.Shuffle<int>(this.GetIDListAtDifficulty(difficulty), new System.Random());
	}

	/// <summary>
	/// Every stored ID is looked up in unfoundPackEntries, and a matched entry is removed from it,
	/// so on return the list holds only entries whose IDs were stored nowhere. A second occurrence
	/// of an ID no longer finds its entry and is treated as unknown.
	/// </summary>
	public bool VerifySortedPackEntryIDs(ref List<TriviaPackEntry> unfoundPackEntries)
	{
		List<int> misplacedIDs = new List<int>();
		List<int> sourceDifficulties = new List<int>();
		List<int> unfoundIDDifficulties = new List<int>();

		TriviaPackEntry targetPackEntry = null;
		for (int i = 0; i < _idsSortedByDifficulty.Count; i++)
		{
			int difficulty = i + _cachedMinDifficulty;
			for (int j = 0; j < _idsSortedByDifficulty[i].idList.Count; j++)
			{
				targetPackEntry = unfoundPackEntries.Find(triviaPack => triviaPack.entryID == _idsSortedByDifficulty[i].idList[j]);
				if (targetPackEntry != null)
				{
					if (targetPackEntry.difficulty != difficulty)
					{
						// Records the position within its list plus the source and target
						// difficulties; unknown IDs get -1 as their target and are later dropped.
						misplacedIDs.Add(j);
						sourceDifficulties.Add(difficulty);
						unfoundIDDifficulties.Add(targetPackEntry.difficulty);
					}
					unfoundPackEntries.Remove(targetPackEntry);
				}
				else
				{
					misplacedIDs.Add(j);
					sourceDifficulties.Add(difficulty);
					unfoundIDDifficulties.Add(-1);
				}
			}
		}

		bool hasAMistake = false;
		if (misplacedIDs.Count > 0)
		{
			hasAMistake = true;
			int targetID;
			// Walks backwards so that removing a later position never shifts a position still
			// pending in the same list; moved IDs are appended after any pending positions.
			for (int i = misplacedIDs.Count - 1; i >= 0; i--)
			{
				targetID = GetIDListAtDifficulty(sourceDifficulties[i])[misplacedIDs[i]];
				GetIDListAtDifficulty(sourceDifficulties[i]).RemoveAt(misplacedIDs[i]);
				if (unfoundIDDifficulties[i] > -1)
				{
					GetIDListAtDifficulty(unfoundIDDifficulties[i]).Add(targetID);
				}
			}
		}

		// True when any ID was moved or dropped.
		return hasAMistake;
	}

	

	/// <summary>
	/// Index 0 holds the count for the minimum difficulty.
	/// </summary>
	public List<int> GetDifficultyPhraseCounts()
	{
		List<int> countsPerDifficulty = new List<int>();
		for (int i = 0; i < _idsSortedByDifficulty.Count; i++)
		{
			countsPerDifficulty.Add(_idsSortedByDifficulty[i].idList.Count);
		}
		return countsPerDifficulty;
	}
}
