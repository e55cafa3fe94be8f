/*
 * Adds set-top box focus feedback to a button and routes show/hide through it. When the app is
 * playing on a set-top box, Start attaches a SetTopBoxButtonFeedback component and calls its Init
 * with this button. After that, SetActive goes through that component; on other devices, or before
 * Start has run, SetActive toggles the GameObject directly.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class NavigationButton : GeneralButton {

	#region Members
	public bool overrideDefaultScaleUpSize = false;
	public float scaleUpSizeOverride = 1f;

	public bool overrideDefaultInternalContentSettings = false;
	public List<RectTransform> internalContentLayers = new List<RectTransform>();
	public float internalContentMaxParallaxDistanceOverride;
	public float internalContentMaxScaleSizeOverride = 1f;
	protected SetTopBoxButtonFeedback _setTopBoxButtonFeedback;
	#endregion

	#region Unity Lifecycle

	protected override void Start() {
		base.Start();
		// The isPlaying check means no feedback component is added outside play mode.
		if (Application.isPlaying && SOLBEZO.IsSetTopBox()) {
			_setTopBoxButtonFeedback = gameObject.AddComponent<SetTopBoxButtonFeedback>();
			_setTopBoxButtonFeedback.Init(this);
        }
   	}

	#endregion

	#region Public Methods
	/// <summary>
	/// The path taken depends on whether Start has already created the feedback component. Calling
	/// this earlier falls through to gameObject.SetActive.
	/// </summary>
	public void SetActive(bool active) {
		if (_setTopBoxButtonFeedback != null) {
			_setTopBoxButtonFeedback.SetActive(active);
		}
		else {
            gameObject.SetActive(active);
        }
	}

	#endregion
}
