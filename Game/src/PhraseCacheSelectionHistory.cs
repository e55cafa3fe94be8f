/*
 * Records which trivia entries were drawn between cache refills and turns that record into
 * CSV-style rows. Each RecordPhrase call adds to the current loop, and a new loop starts on the
 * first call or whenever the caller reports a refill. ReturnSelectionTableStrings then prints one
 * block per loop and flags entries that repeated.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhraseCacheSelectionHistory
{
	protected class PhraseSelectionData
	{
		public TriviaPackEntry triviaPackEntry;
		public int timesSeenThisLoop;

		public PhraseSelectionData(TriviaPackEntry _triviaPackEntry, int _timesSeenThisLoop)
		{
			triviaPackEntry = _triviaPackEntry;
			timesSeenThisLoop = _timesSeenThisLoop;
		}
	}

	protected class SelectionLoop
	{
		public List<PhraseSelectionData> phraseSelectionList = new List<PhraseSelectionData>();
	}

	protected SelectionLoop _currentSelectionLoop = null;
	protected List<SelectionLoop> _selectionLoops = new List<SelectionLoop>();

	public PhraseCacheSelectionHistory()
	{

	}

	public void RecordPhrase(TriviaPackEntry triviaPackEntry, bool refilledCache)
	{
		// The loop index equals the number of refills seen so far. The first call opens loop 0 and
		// each refilledCache=true opens the next, so a refill reported on the very first call
		// still yields one loop.
		if (_currentSelectionLoop == null || refilledCache)
		{
			_currentSelectionLoop = new SelectionLoop();
			_selectionLoops.Add(_currentSelectionLoop);
		}

		PhraseSelectionData sameSeenInCache = _currentSelectionLoop.phraseSelectionList.Find( data => data.triviaPackEntry.entryID == triviaPackEntry.entryID);

		if(sameSeenInCache != null)
		{
			int timesSeen = ++sameSeenInCache.timesSeenThisLoop;
			Debug.LogError("Selected phrase with ID " + sameSeenInCache.triviaPackEntry.entryID + " " + timesSeen + " times before refilling cache.");
			// The shared object is appended again, so the loop keeps one row per selection and
			// every row for that ID prints its final count; an ID drawn twice gives two rows, both
			// showing 2.
			_currentSelectionLoop.phraseSelectionList.Add(sameSeenInCache);
		}
		else
		{
			_currentSelectionLoop.phraseSelectionList.Add(new PhraseSelectionData(triviaPackEntry, 1));
		}
	}

	public List<string> ReturnSelectionTableStrings(int difficulty)
	{
		List<string> rowsToReturn = new List<string>();

		for(int i = 0; i < _selectionLoops.Count; ++i)
		{
			rowsToReturn.Add(",=== Difficulty " + difficulty + " === Cache Refills: " + (i) + " ===\n");
			rowsToReturn.Add(",,id,phrase,timesSeenThisLoop");

			for (int j = 0; j < _selectionLoops[i].phraseSelectionList.Count; ++j)
			{
				PhraseSelectionData data = _selectionLoops[i].phraseSelectionList[j];

				string rowString = ",";

				if (data.timesSeenThisLoop > 1)
				{
					rowString += "X";
				}

				rowString += "," + data.triviaPackEntry.entryID + "," + data.triviaPackEntry.wordPhrase + "," + data.timesSeenThisLoop + "\n";

				rowsToReturn.Add(rowString);
			}

			rowsToReturn.Add("\n");
		}

		return rowsToReturn;
	}
}
