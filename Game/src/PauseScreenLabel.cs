/*
 * Label widget that can mark itself unavailable on devices that are not in the display role, and
 * that hides itself when unavailable if _showNothingIfDisabled is set.
 */
using UnityEngine;

public class PauseScreenLabel : PauseScreenWidget
{
	[SerializeField]
	protected bool _showNothingIfDisabled;
	[SerializeField]
	protected bool _availableOnlyOnGuesser;

	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		base.Initialize(pauseMenu, displayType);

		// This check can only clear _available; it never makes a label available.
		if (_availableOnlyOnGuesser && ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole != SOLBEZODeviceRole.Display)
		{
			_available = false;
		}

		if (_showNothingIfDisabled && !_available)
		{
			gameObject.SetActive(false);
		}
	}
}
