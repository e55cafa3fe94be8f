/*
 * Shows a labeled UI toggle for one TriviaContentProcessStep and reports each change through
 * OnTogglePressed with that step and the new value.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProcessStepToggle : MonoBehaviour
{

	[Header("References")]
	public Toggle toggle;
	public TextMeshProUGUI toggleLabel;

	public Action<TriviaContentProcessStep, bool> OnTogglePressed = (a, b) => { };

	protected TriviaContentProcessStep _processStep;

	public void Init(TriviaContentProcessStep inProcessStep, bool value)
	{
		_processStep = inProcessStep;

		// isOn is set before the listener is added, so setting the initial value does not raise
		// OnTogglePressed.
		toggle.isOn = value;
		toggleLabel.text = inProcessStep.ToString();

		toggle.onValueChanged.AddListener(HandleTogglePressed);
	}

	protected void HandleTogglePressed(bool value)
	{
		toggle.isOn = value;
		// The empty default means this check only matters if a caller assigns null.
		if (OnTogglePressed != null)
		{
			OnTogglePressed(_processStep, value);
		}
	}
}
