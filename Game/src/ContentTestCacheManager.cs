/*
 * Owns one ContentTestCache per enabled trivia pack in TriviaPackDatabase and tracks which pack,
 * cache and entry are active for content testing. Init builds the cache list and then publishes
 * the instance through the static Singleton accessor. SetActiveContentTestCache has to run before
 * the entry getters, which all read the active cache. Row-order pulls advance the active cache's
 * cursor, and ID lookups either move it past the chosen entry or leave it alone. Row-number
 * lookups place the cursor on a given row. Caches are rebuilt only when DebugConfig's
 * included-process-step flags differ from those recorded at the last rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


[Serializable]
public class ContentTestCacheManager
{
	/// <summary>
	/// Left out of serialization, so a deserialized manager has no active cache until
	/// SetActiveContentTestCache assigns one.
	/// </summary>
	[NonSerialized]
	protected ContentTestCache _activeContentTestCache;
	protected TriviaPack _activeContentTestPack;
	protected TriviaPackEntry _activeContentTestPackEntry;

	/// <summary>
	/// Holds one cache per non-null enabled pack, and GenerateFreshCache replaces all of them
	/// together.
	/// </summary>
	protected List<ContentTestCache> _runtimeContentTestCaches;

	protected static ContentTestCacheManager _singleton;

	/// <summary>
	/// Holds the step flags from the last rebuild; because it starts empty, the first
	/// GenerateFreshCache rebuilds whenever DebugConfig reports a non-empty flag array.
	/// </summary>
	bool[] _previousIncludedSteps = new bool[0];

	public TriviaPack activeContentTestPack { get { return _activeContentTestPack; } }
	public TriviaPackEntry activeContentTestPackEntry { get { return _activeContentTestPackEntry; } }

	/// <summary>
	/// The list has to exist before GenerateFreshCache, which clears it, and the singleton is
	/// published only after the caches are built.
	/// </summary>
	public void Init()
	{
		_runtimeContentTestCaches = new List<ContentTestCache>();
		GenerateFreshCache();

		_singleton = this;
	}

	/// <summary>
	/// Selects the cache by pack ID and makes the cache's current entry active; GetNextEntry only
	/// reads the cursor, so the next row-order pull returns this same entry.
	/// </summary>
	public void SetActiveContentTestCache(int triviaPackID)
	{
		_activeContentTestCache = _runtimeContentTestCaches.Find(triviaCache => triviaCache.packID == triviaPackID);
		_activeContentTestPack = TriviaPackDatabase.Singleton().GetTriviaPackWithID(triviaPackID);
		_activeContentTestPackEntry = _activeContentTestCache.GetNextEntry();
	}

	/// <summary>
	/// Get the next trivia pack entry in row order.
	/// </summary>
	/// <returns>The content test trivia pack entry in row order.</returns>
	public TriviaPackEntry GetNextContentTestPackEntryInRowOrder()
	{
		// Returns the entry ID at the cursor and advances it, wrapping to the first entry once
		// past the end; an empty cache gives -1.
		int nextEntryID = _activeContentTestCache.PullNextEntryIDInRowOrder();
		if (_activeContentTestPack == null)
		{
			Debug.LogError("There is no active content test pack to draw entries from!");
			return null;
		}

		TriviaPackEntry nextEntry = _activeContentTestCache.allEntries.Find(entry => entry.entryID == nextEntryID);

		if (nextEntry == null)
		{
			Debug.LogError("There are no entries in pack '" + _activeContentTestPack.packName + " with ID " + nextEntryID + "!");
			return null;
		}

		// Only a successful lookup replaces the active entry; failures leave it as it was.
		_activeContentTestPackEntry = nextEntry;

		return nextEntry;
	}




	/// <summary>
	/// Get a trivia pack entry with a given ID
	/// </summary>
	/// <returns>TriviaPackEntry.</returns>
	public TriviaPackEntry GetContentTestPackFromEntryID(int entryID)
	{
		// Unlike GetContentTestPackEntryWithID, this makes the entry active without moving the
		// cache's cursor, so row-order pulls continue from where they were.
		TriviaPackEntry entry = _activeContentTestCache.allEntries.Find(packEntry => packEntry.entryID == entryID);

		if (entry == null)
		{
			Debug.LogError("There are no entries in pack '" + _activeContentTestPack.packName + " with ID " + entryID + "!");
			return null;
		}
		
		_activeContentTestPackEntry = entry;
		
		return entry;
	}


	/// <summary>
	/// Gets the next trivia pack entry with a given ID
	/// </summary>
	/// <returns>The next content test pack entry with ID.</returns>
	/// <param name="entryID">Entry ID.</param>
	public TriviaPackEntry GetContentTestPackEntryWithID(int entryID)
	{
		TriviaPackEntry nextEntry = null;

		bool shouldContinue = true;

		if (_activeContentTestPack == null)
		{
			Debug.LogError("There is no active content test pack to draw entries from!");
			shouldContinue = false;
		}
		else if (_activeContentTestPackEntry != null && _activeContentTestPackEntry.entryID == entryID)
		{
			// Asking for the entry that is already active returns it without touching the cursor.
			Debug.Log(_activeContentTestPackEntry.wordPhrase + " is already the active phrase on this device.");
			nextEntry = _activeContentTestPackEntry;
			shouldContinue = false;
		}

		if (shouldContinue)
		{
			nextEntry = _activeContentTestCache.allEntries.Find(entry => entry.entryID == entryID);

			if (nextEntry == null)
			{
				Debug.LogError("There are no entries in pack '" + _activeContentTestPack.packName + "' with ID " + entryID + "!");
			}
			else
			{
				// Moves the cursor just past this entry so the next row-order pull yields the
				// following row; for the entry at index 3 the cursor becomes 4.
				_activeContentTestCache.PullEntryID(entryID);
				_activeContentTestPackEntry = nextEntry;
			}
		}

		return nextEntry;
	}

	/// <summary>
	/// Returns the phrase of the active cache's entry at the given spreadsheet row, or an empty
	/// string when no kept entry has that row; the cursor is not changed.
	/// </summary>
	public string GetEntryNameWithRowNumber(int row)
	{
		TriviaPackEntry entry = _activeContentTestCache.allEntries.Find(triviaEntry => triviaEntry.spreadsheetRowNumber == row);

		string entryName = string.Empty;

		if (entry != null)
		{
			entryName = entry.wordPhrase;
		}

		return entryName;
	}

	/// <summary>
	/// Puts the cursor on the row's own entry rather than past it, so the next row-order pull
	/// returns that row.
	/// </summary>
	public bool SetNextEntryFromRowNumber(int row)
	{
		bool wasEntryFound = _activeContentTestCache.SetEntryWithRowNumberAsNextEntry(row);

		if (!wasEntryFound)
		{
			Debug.LogErrorFormat("Content test pack {0} does not have an entry at row {1}", _activeContentTestPack.packName, row);
		}

		return wasEntryFound;
	}

	/// <summary>
	/// Clears the existing caches and make fresh new ones based off of the active triva packs in the database.
	/// </summary>
	public void GenerateFreshCache()
	{
		// When the step flags are unchanged, the existing caches, active cache and active pack all
		// stay as they are.
		if (ConfirmCacheGenerationIsNecessasry())
		{
			// The active cache and pack are cleared, so SetActiveContentTestCache has to be called
			// again; the active entry field is kept.
			_activeContentTestCache = null;
			_activeContentTestPack = null;
			_runtimeContentTestCaches.Clear();

			for (int i = 0; i < TriviaPackDatabase.Singleton().enabledTriviaPacks.Count; i++)
			{
				// Null slots in the enabled list are skipped, so the cache count can be lower than
				// the enabled pack count.
				if (TriviaPackDatabase.Singleton().enabledTriviaPacks[i] != null)
				{
					_runtimeContentTestCaches.Add(new ContentTestCache(TriviaPackDatabase.Singleton().enabledTriviaPacks[i]));
				}
			}
			// Recorded after the rebuild so the next call compares against the flags in effect
			// now.
			_previousIncludedSteps = DebugConfig.Singleton().GetIncludedProcessStepsArray();
		}
	}

	/// <summary>
	/// Returns true when the flag arrays differ in length or at any position; previous [true,false]
	/// and current [true,true] differ at index 1 and trigger a rebuild.
	/// </summary>
	bool ConfirmCacheGenerationIsNecessasry()
	{
		bool newCache = false;
		bool[] currentIncludedSteps = DebugConfig.Singleton().GetIncludedProcessStepsArray();

		if (_previousIncludedSteps.Length == currentIncludedSteps.Length)
		{
			for (int i = 0; i < _previousIncludedSteps.Length; i++)
			{
				if (_previousIncludedSteps[i] != currentIncludedSteps[i])
				{
					newCache = true;
					break;
				}
			}
		}
		else
		{
			newCache = true;
		}

		return newCache;
	}

	/// <summary>
	/// Clears only the static accessor; the caches and active state remain on this instance.
	/// </summary>
	public void Cleanup()
	{
		_singleton = null;
	}

	public static ContentTestCacheManager Singleton()
	{
		return _singleton;
	}
}
