/*
 * Adds the typer's timer warnings to the base timer display. Setup registers three time thresholds
 * whose callbacks switch the accent color, slide a warning panel in from an offscreen point and
 * report the warning through the network layer. UpdateTimer passes the remaining time to the
 * active warning and, after _warningDuration seconds, slides the sixty- and thirty-second panels
 * back out, while the ten-second panel stays up. Pausing switches the timer text and fill to a
 * paused color, and unpausing restores the cached colors.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class TimerDisplayTyper : TimerDisplay
{
	[Header("References")]
	[SerializeField] protected TyperTimerWarning _60secondWarning;
	[SerializeField] protected TyperTimerWarning _30secondWarning;
	[SerializeField] protected TyperTimerWarningCountdown _10secondWarning;
	[SerializeField] protected ColorChanger _colorChanger;

	[Header("Colors")]
	[SerializeField] protected Color _pausedColor;
	[SerializeField] protected Color _60secondColor;
	[SerializeField] protected Color _30secondColor;
	[SerializeField] protected Color _10secondColor;

	[Header("Animations")]
	[SerializeField] private float _warningDuration = 0.0f;
	[SerializeField] private float _colorChangeTime = 0.0f;

	[Header("DOTween Animations")]
	[SerializeField] protected RectTransform _warningParent;
	[SerializeField] protected RectTransform _warningOffscreenPoint;
	[SerializeField] protected DOTweenValues _animateInValues;
	[SerializeField] protected DOTweenValues _animateOutValues;

	protected TyperTimerWarning _currentTimerWarning = null;
	protected bool currentlyWarning = false;
	protected float warningCounter = 0.0f;

	protected bool _paused = false;

	protected Color _cachedTimerColor;
	protected Color _cachedTimerFillColor;

	protected float _currentTime;

	protected Vector2 _warningOnscreenPos;
	
	protected override void Setup()
	{
		base.Setup();

		// Each entry pairs a configured time with the warning callback it starts.
		_timerFeedbackList.Add(new TimerDisplay.TimerFeedback(GameplayConfig.Singleton().gameplayTimerLightWarningTime, Warning60Seconds));
		_timerFeedbackList.Add(new TimerDisplay.TimerFeedback(GameplayConfig.Singleton().gameplayTimerMediumWarningTime, Warning30Seconds));
		_timerFeedbackList.Add(new TimerDisplay.TimerFeedback(GameplayConfig.Singleton().gameplayTimerBeginCountdownTime, Warning10Seconds));

		// Sets the countdown's first pulse threshold before any warning can run.
		_10secondWarning.Init();

		_cachedTimerColor = _timerText.color;
		_cachedTimerFillColor = _timerFill.color;

		// Read from the layout before any warning moves the parent, so it is the onscreen target
		// for every slide-in.
		_warningOnscreenPos = _warningParent.anchoredPosition;
	}

	public override void UpdateTimer(float currentTime, float maxTime)
	{
		base.UpdateTimer(currentTime, maxTime);

		_currentTime = currentTime;

		if (_currentTimerWarning != null)
		{
			_currentTimerWarning.UpdateFill(currentTime);
		}

		if (currentlyWarning)
		{
			// Measures time since the warning appeared by adding the frame delta on each call,
			// separately from the game timer values.
			warningCounter += Time.deltaTime;
			if (warningCounter >= _warningDuration)
			{
				currentlyWarning = false;
				PlayWarningAnimateOut();
			}
		}
	}

	public override void ChangeTimerPauseState(bool paused)
	{
		base.ChangeTimerPauseState(paused);

		// Only a change of state recolors anything. Unpausing restores _cachedTimerColor, which
		// the warning callbacks replace with their own color, while the fill goes back to the
		// color cached in Setup.
		if (_paused != paused)
		{
			_paused = paused;

			if (paused)
			{
				_timerText.color = _pausedColor;
				_timerFill.color = _pausedColor;
			}
			else
			{
				_timerText.color = _cachedTimerColor;
				_timerFill.color = _cachedTimerFillColor;
			}
		}
	}

	protected void Warning60Seconds()
	{
		// Updating the cache makes a later unpause show this warning's color on the timer text.
		_cachedTimerColor = _60secondColor;
		PlayWarning(_60secondWarning);
		ChangeColors(_60secondColor);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallShowGuesserSixtySecondsWarning(_currentTime);
	}

	protected void Warning30Seconds()
	{
		_cachedTimerColor = _30secondColor;
		PlayWarning(_30secondWarning);
		ChangeColors(_30secondColor);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallShowGuesserThirtySecondsWarning(_currentTime);
	}

	protected void Warning10Seconds()
	{
		_cachedTimerColor = _10secondColor;
		PlayWarning(_10secondWarning);
		ChangeColors(_10secondColor);
		SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallShowGuesserTenSecondsWarning(_currentTime);
	}

	protected void PlayWarning(TyperTimerWarning warning)
	{
		_currentTimerWarning = warning;
		warning.gameObject.SetActive(true);
		warning.SetPauseButtonMask();
		// Snaps the panel offscreen first, so every warning slides in from the same point, even
		// one that replaces a panel still on screen.
		_warningParent.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(_warningOffscreenPoint, _warningParent);

		_warningParent.DOAnchorPos(_warningOnscreenPos, _animateInValues);

		currentlyWarning = true;
		warningCounter = 0;

		// Ties the warning's own out-animation event to the same cleanup that the slide-out tween
		// uses.
		warning.OnAnimateOutComplete += HandleWarningAnimateOutComplete;
	}

	protected void PlayWarningAnimateOut()
	{
		// The ten-second panel is not slid out here, so it stays visible and keeps receiving fill
		// updates.
		if (_currentTimerWarning != _10secondWarning)
		{
			_warningParent.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_warningOffscreenPoint, _warningParent), _animateOutValues).OnComplete(HandleWarningAnimateOutComplete);
		}
	}

	protected void HandleWarningAnimateOutComplete()
	{
		// Clearing the field stops UpdateTimer from feeding fill to a hidden warning.
		_currentTimerWarning.gameObject.SetActive(false);
		_currentTimerWarning.OnAnimateOutComplete -= HandleWarningAnimateOutComplete;
		_currentTimerWarning = null;
	}

	protected void ChangeColors(Color color)
	{
		// Applies the same color and fade time to each tinted element of this display type's
		// gameplay screen.
		UITyperGameplayScreen screen = UITyperGameplayScreen.Doubleton(this._displayType);
		screen.topBar.pauseButtonColorChanger.ChangeColor(color, _colorChangeTime);
		screen.topBar.scoreDisplay.colorChanger.ChangeColor(color, _colorChangeTime);
		screen.backspaceButton.colorChanger.ChangeColor(color, _colorChangeTime);
		screen.phraseInfoContainer.colorChanger.ChangeColor(color, _colorChangeTime);
		screen.resolvePhraseSequence.colorChanger.ChangeColor(color, _colorChangeTime);
		_colorChanger.ChangeColor(color, _colorChangeTime);

	}
}
