using UnityEngine;
using UnityEngine.UI;
// Child of InputListenerButton
// Adds the CloseButton button string and disables navigation if in set top box mode
public class DeviceConsoleCloseButton : InputListenerButton {
	protected override void Start() {
		base.Start();

		// Edit-mode starts are skipped so the close string is not added to the serialized list.
		if(Application.isPlaying) {
			_activationInputButtonStrings.Add(CloseButton.GetCloseButtonString());

			// Set top box mode turns off navigation so directional input does not select this
			// button.
			if(SOLBEZO.IsSetTopBox()) {
				Navigation navigationMode = new Navigation();
				navigationMode.mode = Navigation.Mode.None;
				navigation = navigationMode;
			}
		}
	}
}
