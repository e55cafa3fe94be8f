using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

// Holds the logic to handle a popup telling the user the maximum number of players for the current mode.
public class UIMaxPlayersPopup : UISlidingPopup
{
	[Header("References")]
	[SerializeField] protected TextMeshProUGUI _maxPlayerText = null;

	[Header("Settings")]
	[SerializeField] protected string _maxPlayerReplacementString;

	#region UIScreenFlowEntry Functions

	public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

		// The check is on GeneralConfig, but the value comes from ModeManager's current mode
		// config.
		if (GeneralConfig.Singleton() != null)
		{
			// Swap out the text to include the proper maximum players.
			string updatedMaxPlayersText = _maxPlayerText.text.Replace(_maxPlayerReplacementString, ModeManager.Singleton().GetCurrentModeConfig().maxPlayers.ToString());
			// Replace changes the label's own text, so after the first entry the placeholder is
			// gone and later entries keep the first count.
			_maxPlayerText.text = updatedMaxPlayersText;
		}
    }

    #endregion
}
