/*
 * Sorts emoji entries by category index and then by index within the category. For 8x8 keyboards
 * it can rearrange them through one of two 64-entry index tables, chosen by GeneralConfig flags.
 * EnumHelper in the same file lists the values of an enum type as a count, a list or an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class EmojiHelper
{
	/// <summary>
	/// Entry i gives the input index that goes into output slot i. For example, slot 4 of the first
	/// row takes input 60.
	/// </summary>
	public static List<int> snakePattern_8x8_a = new List<int>{
		0,  1,  2,  3,  60, 61, 62, 63,
		7,  6,  5,  4,  59, 58, 57, 56,
		8,  9,  10, 11, 52, 53, 54, 55,
		15, 14, 13, 12, 51, 50, 49, 48,
		16, 23, 24, 31, 32, 39, 40, 47,
		17, 22, 25, 30, 33, 38, 41, 46,
		18, 21, 26, 29, 34, 37, 42, 45,
		19, 20, 27, 28, 35, 36, 43, 44
	};

	public static List<int> snakePattern_8x8_b = new List<int>{
		  0,  1,  2,  3,  60, 61, 62, 63,
		  7,  6,  5,  4,  59, 58, 57, 56,
		  8,  9,  10, 11, 52, 53, 54, 55,
		  15, 14, 13, 12, 51, 50, 49, 48,
		  16, 17, 18, 19, 44, 45, 46, 47,
		  23, 22, 21, 20, 43, 42, 41, 40,
		  24, 27, 28, 31, 32, 35, 36, 39,
		  25, 26, 29, 30, 33, 34, 37, 38
	};


	/// <summary>
	/// Replaces the caller's list with a new sorted list. LINQ ordering is stable, so entries with
	/// equal indices keep their relative order.
	/// </summary>
	public static void OrderEmojiListByDatabaseIndexing(ref List<EmojiDatabaseEntry> unorderedEmojiList)
	{
		unorderedEmojiList = unorderedEmojiList.OrderBy(a => a.indexOfCategory).ThenBy(a => a.indexWithinCategory).ToList();
	}

	public static void OrderEmojiListForReadability(ref List<EmojiDatabaseEntry> emojis, int keyboardSize)
	{
		// Any other size only logs an error and leaves the list as it was.
		if( keyboardSize == 8 ) {
			emojis = SnakeEmojiForReadability(emojis, keyboardSize);
		} else {
			Debug.LogError("Keyboard reordering is only supported for 8x8 keyboards.");
		}
	}

	public static List<EmojiDatabaseEntry> SnakeEmojiForReadability(List<EmojiDatabaseEntry> inEmojis, int keyboardSize)
	{
		// Starts as a copy, so when neither pattern flag is set the caller gets the entries in
		// their original order.
		List<EmojiDatabaseEntry> outEmojis = new List<EmojiDatabaseEntry>(inEmojis);

		List<int> pattern = null;

		// Pattern A takes precedence if both flags are set.
		if (GeneralConfig.Singleton().keyboardSnakePatternA) {
			pattern = snakePattern_8x8_a;
		} else if (GeneralConfig.Singleton().keyboardSnakePatternB) {
			pattern = snakePattern_8x8_b;
		}

		if (pattern != null) {
			outEmojis.Clear();
			// Runs keyboardSize² = 64 times, so inEmojis must hold at least 64 entries, because
			// the tables refer to indices up to 63. Entries beyond 64 are dropped.
			for (int i = 0; i < Mathf.Pow(keyboardSize, 2); ++i) {
				outEmojis.Add(inEmojis[pattern[i]]);
			}
		}

		return outEmojis;
	}


}

public static class EnumHelper
{
	public static int GetEnumConstantsLength<T>() {
		//Returns the number of elements in an enum type. -> https://docs.microsoft.com/en-us/dotnet/api/system.enum.getvalues?view=netframework-4.8
		return Enum.GetValues(typeof(T)).Length;
	}

	public static List<T> GetEnumAsList<T>() {
		//Returns an enum as a list.
		return Enum.GetValues(typeof(T)).Cast<T>().ToList();
	}

	public static T[] GetEnumAsArray<T>() {
		//Returns an enum as an array.
		return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
	}
}
