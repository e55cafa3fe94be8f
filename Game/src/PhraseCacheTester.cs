/*
 * Drives the shared TriviaCacheManager through a set number of draws per difficulty and writes a
 * CSV report of the results. RunPhraseCacheTest activates the configured pack, then for
 * difficulties 1, 2 and 3 draws entries and passes each one, with the manager's refill flag, to a
 * fresh PhraseCacheSelectionHistory. History index 0 holds difficulty 1, and so on. The collected
 * rows are appended to a file under the persistent data path.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PhraseCacheTester
{
	public const string DATA_LOG_FILENAME = "PhraseCacheTestResults.csv";
	protected PhraseCacheTesterParameters _parameters = null;

	private List<PhraseCacheSelectionHistory> _selectionHistoryByDifficulty = new List<PhraseCacheSelectionHistory>();

	public PhraseCacheTester(PhraseCacheTesterParameters parameters)
	{
		_parameters = parameters;
	}

	public void RunPhraseCacheTest()
	{
		if(_parameters.triviaPack == null)
		{
			Debug.LogError("Cannot run a phrase cache test without specifying a trivia pack!");
			return;
		}

		TriviaCacheManager triviaCacheManager = TriviaCacheManager.Singleton();
		if(triviaCacheManager == null)
		{
			Debug.LogError("Cannot run a phrase cache test if TriviaCacheManager is not initialized.");
			return;
		}

		//Make sure we are using the right trivia pack.
		triviaCacheManager.SetActiveTriviaCache(_parameters.triviaPack.packID, false);

		//Prepare objects.
		_selectionHistoryByDifficulty.Add(new PhraseCacheSelectionHistory());
		//Select Difficulty 1 phrases.
		for (int i = 0; i < _parameters.easyPhrasesToSelect; ++i)
		{
			triviaCacheManager.GetNextTriviaEntryByDifficulty(1);
			// The entry and the refill flag are read after the draw, because both describe the
			// phrase GetNextTriviaEntryByDifficulty just selected.
			_selectionHistoryByDifficulty[0].RecordPhrase( triviaCacheManager.activeTriviaPackEntry, triviaCacheManager.RefreshedCacheForCurrentPhrase());
		}

		//Same for difficulty 2 phrases
		_selectionHistoryByDifficulty.Add(new PhraseCacheSelectionHistory());
		for (int i = 0; i < _parameters.mediumPhrasesToSelect; ++i)
		{
			triviaCacheManager.GetNextTriviaEntryByDifficulty(2);
			_selectionHistoryByDifficulty[1].RecordPhrase(triviaCacheManager.activeTriviaPackEntry, triviaCacheManager.RefreshedCacheForCurrentPhrase());
		}

		//Same for difficulty 3 phrases
		_selectionHistoryByDifficulty.Add(new PhraseCacheSelectionHistory());
		for (int i = 0; i < _parameters.hardPhrasesToSelect; ++i)
		{
			triviaCacheManager.GetNextTriviaEntryByDifficulty(3);
			_selectionHistoryByDifficulty[2].RecordPhrase(triviaCacheManager.activeTriviaPackEntry, triviaCacheManager.RefreshedCacheForCurrentPhrase());
		}

		//Write the output file.
		List<string> output = new List<string>();

		output.Add("Phrase Cache Test [" + _parameters.triviaPack.packName + "]\n");
		// The timestamp is quoted so a comma in its culture-formatted text stays in one cell.
		output.Add("Run At:,\"" + System.DateTime.Now + "\"\n");
		output.Add("Easy Phrases:," + _parameters.easyPhrasesToSelect + "\n");
		output.Add("Medium Phrases:," + _parameters.mediumPhrasesToSelect + "\n");
		output.Add("Hard Phrases:," + _parameters.hardPhrasesToSelect + "\n");
		output.Add("\n");
		// Headers use i+1 so the block numbers match the difficulty values passed to
		// GetNextTriviaEntryByDifficulty.
		for (int i = 0; i < _selectionHistoryByDifficulty.Count; ++i)
		{
			output.Add("=== DIFFICULTY " + (i+1) + " ===\n\n");
			output.AddRange(_selectionHistoryByDifficulty[i].ReturnSelectionTableStrings(i+1));
			output.Add("\n");
		}

		LogStringsToCSV(output);
	}

	protected void LogStringsToCSV(List<string> rowsToPrint)
	{
		//Log files are not written on tvOS.
		if (Application.platform != RuntimePlatform.tvOS)
		{
			string filename = DATA_LOG_FILENAME;
			// An empty file is created first when none exists, so the append-mode writer below
			// opens an existing file. Reports accumulate, with each new run written after earlier
			// ones.
			if (!File.Exists(GetDataLogDirectory() + "/" + filename))
			{
				File.WriteAllText(GetDataLogDirectory() + "/" + filename, string.Empty);
			}

			using (StreamWriter sw = new StreamWriter(GetDataLogDirectory() + "/" + filename, true))
			{
				for (int i = 0; i < rowsToPrint.Count; ++i)
				{
					// WriteLine adds its own line break, so rows that already end in \n leave a
					// blank line after them in the file.
					sw.WriteLine(rowsToPrint[i]);
				}
			}
		}
	}

	public static string GetDataLogDirectory()
	{
		return Application.persistentDataPath;
	}
}
