/*
 * Bundles a trivia pack with how many easy, medium and hard phrases to pick, clamping each count
 * into 0 to MAX_PHRASES_SELECTABLE_PER_DIFFICULTY.
 */
using UnityEngine;

public class PhraseCacheTesterParameters
{
	public TriviaPack triviaPack;
	public int easyPhrasesToSelect;
	public int mediumPhrasesToSelect;
	public int hardPhrasesToSelect;

	public static int MAX_PHRASES_SELECTABLE_PER_DIFFICULTY = 999;

	public PhraseCacheTesterParameters(TriviaPack _triviaPack, int _easyPhrasesToSelect, int _mediumPhrasesToSelect, int _hardPhrasesToSelect)
	{
		triviaPack = _triviaPack;
		// For example, -5 becomes 0 and 1500 becomes 999.
		easyPhrasesToSelect = Mathf.Clamp(_easyPhrasesToSelect, 0, MAX_PHRASES_SELECTABLE_PER_DIFFICULTY);
		mediumPhrasesToSelect = Mathf.Clamp(_mediumPhrasesToSelect, 0, MAX_PHRASES_SELECTABLE_PER_DIFFICULTY);
		hardPhrasesToSelect = Mathf.Clamp(_hardPhrasesToSelect, 0, MAX_PHRASES_SELECTABLE_PER_DIFFICULTY);
	}
}
