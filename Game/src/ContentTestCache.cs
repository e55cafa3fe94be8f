using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


/// <summary>
/// Caches one pack's entries whose process step is currently selected, ordered by spreadsheet row,
/// with a cursor for stepping through them.
/// </summary>
[Serializable]
public class ContentTestCache
{
	[SerializeField]
	protected int _packID;
	[SerializeField]
	protected int _packPrecalculatedHashCode;
	[SerializeField]
	protected List<TriviaPackEntry> _allEntries;
	[SerializeField]
	protected List<int> _allEntryIDs;

	/// <summary>
	/// Index into _allEntryIDs of the entry to hand out next. It is not serialized, so it is 0
	/// again after deserialization.
	/// </summary>
	int _nextEntryIndex;

	public ContentTestCache(TriviaPack triviaPack)
	{
		GenerateFreshCache(triviaPack);
	}

	public int packID
	{ get { return _packID; } }
	public List<TriviaPackEntry> allEntries
	{ get { return _allEntries; } }

	/// <summary>
	/// Rebuilds from scratch and resets the cursor, so any position set earlier is lost.
	/// </summary>
	public void GenerateFreshCache(TriviaPack triviaPack)
	{
		_packID = triviaPack.packID;
		_packPrecalculatedHashCode = triviaPack.GetPrecalculatedHashCode();
		_allEntryIDs = new List<int>();
		_allEntries = new List<TriviaPackEntry>();
		_nextEntryIndex = 0;

		// Working and published entries are merged, so both kinds are reviewed together.
		List<TriviaPackEntry> combinedEntryList = new List<TriviaPackEntry>(triviaPack.workingEntries);
		combinedEntryList.AddRange(triviaPack.entries);

		// OrderBy is a stable sort, so entries sharing a row number keep working-before-published
		// order.
		combinedEntryList = combinedEntryList.OrderBy(entry => entry.spreadsheetRowNumber).ToList();

		for (int i=0; i<combinedEntryList.Count; i++)
		{
			if (GetPhraseValidity(combinedEntryList[i]))
			{
				// _allEntryIDs and _allEntries are added to together, so index i refers to the
				// same entry in both lists.
				_allEntryIDs.Add(combinedEntryList[i].entryID);
				_allEntries.Add(combinedEntryList[i]);
			}
		}
	}

	/// <summary>
	/// In debug mode the steps come from DebugConfig. Otherwise only OngoingReview entries count.
	/// </summary>
	public bool GetPhraseValidity(TriviaPackEntry contentTestPackEntry)
	{
		List<TriviaContentProcessStep> validSteps;
		if (DebugConfig.IsDebugMode())
		{
			validSteps = DebugConfig.Singleton().GetContentTestProcessSteps();
		}
		else
		{
			validSteps = new List<TriviaContentProcessStep>() { TriviaContentProcessStep.OngoingReview };
		}

		if (validSteps.Contains(contentTestPackEntry.processStep))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Peeks at the entry under the cursor without advancing it. The cursor wraps to 0 once it runs
	/// past the end.
	/// </summary>
	public TriviaPackEntry GetNextEntry()
	{
		if (_allEntryIDs.Count == 0)
		{
			Debug.LogError("There are no entries in the active content test cache. Are the correct process steps being included?");
			return null;
		}

		int id = 0;
		if (_nextEntryIndex >= _allEntryIDs.Count)
		{
			_nextEntryIndex = 0;
		}
		id = _allEntryIDs[_nextEntryIndex];
		

		TriviaPackEntry nextEntry = allEntries.Find(entry => entry.entryID == id);

		return nextEntry;
	}

	/// <summary>
	/// Pulls the next word ID off of the front of the cache's list of all word IDs
	/// </summary>
	/// <returns>The next entry ID in row order.</returns>
	public int PullNextEntryIDInRowOrder()
	{
		int entryID = 0;
		if (_allEntryIDs.Count == 0)
		{
			return -1;
		}
		// Wraps around, so repeated pulls cycle through the pack endlessly.
		if (_nextEntryIndex >= _allEntryIDs.Count)
		{
			_nextEntryIndex = 0;
		}
		entryID = _allEntryIDs[_nextEntryIndex];
		_nextEntryIndex++;
		return entryID;
	}
	
	/// <summary>
	/// Finds the entry with the supplied ID and makes the entry after it the next one to come from the cache.
	/// </summary>
	/// <returns>The entry ID if it was found, -1 otherwise.</returns>
	public int PullEntryID(int entryID)
	{
		int id = -1;
		for (int i=0; i<_allEntries.Count; i++)
		{
			if (_allEntries[i].entryID == entryID)
			{
				id = _allEntries[i].entryID;
				// Sets the cursor past the match, so the next pull returns the following row. Past
				// the last entry it wraps to the first.
				_nextEntryIndex = i + 1;
				break;
			}
		}

		return id;
	}

	/// <summary>
	/// Sets the entry at the supplied row number in the content sheet as the next entry to come from the cache.
	/// </summary>
	/// <returns><c>true</c>, if entry with row number as next entry was set, <c>false</c> otherwise.</returns>
	/// <param name="row">Row.</param>
	public bool SetEntryWithRowNumberAsNextEntry(int row)
	{
		bool wasEntryFound = false;
		for (int i=0; i<_allEntries.Count; i++)
		{
			if (_allEntries[i].spreadsheetRowNumber == row)
			{
				// Sets the cursor on the match itself, unlike PullEntryID, which sets it one past.
				_nextEntryIndex = i;
				wasEntryFound = true;
				break;
			}
		}

		return wasEntryFound;
	}
}
