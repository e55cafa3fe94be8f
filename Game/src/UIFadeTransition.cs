/*
 * Covers the screen with a scrim that fades from invisible to opaque as soon as the component
 * starts. It fades back out once StartEndingTransition is called. Each fade reports to the
 * UITransition base through its completion callback. FitToScreen also makes the background layer
 * square when the display's camera fitter asks for safe-zone sizing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIFadeTransition : UITransition
{
	[SerializeField] protected Image _scrim;
	[SerializeField] protected RectTransform _backgroundLayer;
	[SerializeField] protected DOTweenValues _fadeInValues = new DOTweenValues(0.16666667f, Ease.Linear);
	[SerializeField] protected DOTweenValues _fadeOutValues = new DOTweenValues(0.16666667f, Ease.Linear);
	[SerializeField] protected Color _invisibleColor = new Color(0f, 0f, 0f, 0f);
	[SerializeField] protected Color _opaqueColor = new Color(0f, 0f, 0f, 1f);

	private void Start()
	{
		FitToScreen();

		//Start invisible, then fade to opaque
		_scrim.color = _invisibleColor;
		_scrim.DOColor(_opaqueColor, _fadeInValues).OnComplete(TransitionStartAnimationComplete);
	}
	public override void StartEndingTransition()
	{
		base.StartEndingTransition();

		//Fade from opaque to invisible
		_scrim.DOColor(_invisibleColor, _fadeOutValues).OnComplete(TransitionEndAnimationComplete);
	}
	public override void FitToScreen()
	{
		base.FitToScreen();

		WorldspaceCanvasCameraFitter wccf = WorldspaceCanvasCameraFitter.Doubleton(_displayType);
		bool constrainToSafe = wccf.ShouldConstrainToSafeZoneResolution();
		if (constrainToSafe)
		{
			// With the anchors centred, sizeDelta below is the layer's full size rather than an
			// offset from its parent.
			RectTransformHelper.CenterPivotAndAnchors(_backgroundLayer);
			Vector2 dims = wccf.backgroundLayerDimensions;

			// Both sides take the larger dimension, so the layer becomes a square that covers
			// either orientation; for example, 1080x1920 becomes 1920x1920.
			if (dims.x < dims.y)
			{
				dims.x = dims.y;
			}
			else if (dims.y < dims.x)
			{
				dims.y = dims.x;
			}

			_backgroundLayer.sizeDelta = dims;
		}
	}
}
