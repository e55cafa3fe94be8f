/*
 * Lets the user pick a content row number with a digit selector and plus/minus buttons, and shows
 * the entry name for that row. EnterScreen subscribes the handlers, seeds the selector from the
 * active entry's row and draws the name at once; ExitScreen removes the same handlers. Each value
 * change looks up the row's name: an empty name shows "N/A" with red digits and text, while a
 * found name turns them black. Go stores the selected row as the next entry and then raises
 * OnGoToGameplay.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEntryChooserPopup : UIPopup
{
	#region IEntryChooserPopup Properties

	/// <summary>
	/// Starts as an empty lambda, so the Go handler can invoke it even when nothing has subscribed.
	/// </summary>
	public Action OnGoToGameplay = () => { };
	#endregion

	#region Serialized Variables

	[Header("References")]
	[SerializeField] protected IntegerSelector _integerSelector = null;
	[SerializeField] protected Button _increaseButton = null;
	[SerializeField] protected Button _decreaseButton = null;
	[SerializeField] protected TextMeshProUGUI _entryText = null;
	[SerializeField] protected Button _goButton = null;
	#endregion

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);

		_integerSelector.OnIntegerChanged += HandleIntegerChanged;
		_increaseButton.onClick.AddListener(HandleIncreaseButtonPressed);
		_decreaseButton.onClick.AddListener(HandleDecreaseButtonPressed);
		_goButton.onClick.AddListener(HandleGoButtonPressed);

		_integerSelector.SetInteger(ContentTestCacheManager.Singleton().activeContentTestPackEntry.spreadsheetRowNumber);
		// Runs the handler once with the seeded value, so the name text and colours match it on
		// entry without depending on SetInteger raising OnIntegerChanged.
		HandleIntegerChanged(_integerSelector.GetInteger());
	}

	public override void ExitScreen()
	{
		_integerSelector.OnIntegerChanged -= HandleIntegerChanged;
		_increaseButton.onClick.RemoveListener(HandleIncreaseButtonPressed);
		_decreaseButton.onClick.RemoveListener(HandleDecreaseButtonPressed);
		_goButton.onClick.RemoveListener(HandleGoButtonPressed);

		base.ExitScreen();
	}

	#region Update Logic

	protected void HandleIntegerChanged(int changedInteger)
	{
		string entryName = ContentTestCacheManager.Singleton().GetEntryNameWithRowNumber(changedInteger);
		_entryText.text = entryName;

		// An empty name means the row has no entry. The "N/A" placeholder replaces it after the
		// assignment above.
		if (entryName == string.Empty)
		{
			DisplayNegativeFeedback();
			_entryText.text = "N/A";
		}
		else
		{
			DisplayPositiveFeedback();
		}
	}

	protected void HandleGoButtonPressed()
	{
		// The row is read from the selector when Go is pressed and stored before OnGoToGameplay
		// fires, so a listener sees the new choice.
		ContentTestCacheManager.Singleton().SetNextEntryFromRowNumber(_integerSelector.GetInteger());
		OnGoToGameplay();
	}

	protected void HandleIncreaseButtonPressed()
	{
		_integerSelector.Increment();
	}

	protected void HandleDecreaseButtonPressed()
	{
		_integerSelector.Decrement();
	}

	protected void DisplayNegativeFeedback()
	{
		for (int i = 0; i < _integerSelector.digitSelectors.Count; i++)
		{
			_integerSelector.digitSelectors[i].digitText.color = Color.red;
		}

		_entryText.color = Color.red;
	}

	protected void DisplayPositiveFeedback()
	{
		for (int i = 0; i < _integerSelector.digitSelectors.Count; i++)
		{
			_integerSelector.digitSelectors[i].digitText.color = Color.black;
		}

		_entryText.color = Color.black;
	}

	#endregion
}
