/*
 * Plays an Animator-driven screen transition. Start fits the transition to the screen first and
 * then fires the start trigger. StartEndingTransition fires the exit trigger. When the fitter asks
 * for the safe-zone resolution, the background layer is centred and stretched to a square.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class UIBasicTransition : UITransition
{
	public const string START_TRANSITION_TRIGGER_NAME = "startTransition";
	public const string FINISH_TRANSITION_TRIGGER_NAME = "exitTransition";

	protected Animator _animator;

	[SerializeField] protected RectTransform _backgroundLayer;

	private void Start()
	{
		FitToScreen();
		// _animator is set here, so StartEndingTransition relies on Start having already run.
		_animator = gameObject.GetComponent<Animator>();
		_animator.SetTrigger(START_TRANSITION_TRIGGER_NAME);
	}

	public override void StartEndingTransition()
	{
		base.StartEndingTransition();
		_animator.SetTrigger(FINISH_TRANSITION_TRIGGER_NAME);
	}

	public override void FitToScreen()
	{
		base.FitToScreen();

		WorldspaceCanvasCameraFitter fitter = WorldspaceCanvasCameraFitter.Doubleton(_displayType);

		if (fitter.ShouldConstrainToSafeZoneResolution())
		{
			RectTransformHelper.CenterPivotAndAnchors(_backgroundLayer);
			Vector2 dimensions = fitter.backgroundLayerDimensions;

			// The shorter side is raised to the longer one, so 800x600 becomes 800x800 and the
			// layer covers both axes.
			if (dimensions.x < dimensions.y)
			{
				dimensions.x = dimensions.y;
			}
			else if (dimensions.y < dimensions.x)
			{
				dimensions.y = dimensions.x;
			}

			_backgroundLayer.sizeDelta = dimensions;
		}
	}
}
