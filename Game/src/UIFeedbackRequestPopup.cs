/*
 * Shows a feedback-reminder request whose behaviour depends on the device role. On the Input
 * device the yes/no buttons are live, and the result is sent through the network layer. On any
 * other role the guesser object shows instead, and that popup is closed from outside through
 * CloseGuesserPopup. Heart particles fade in on entry, fade out or back with the scrim on disable
 * and enable, and fade out in the outro. When a reminder was accepted on an Input device with a
 * support helper and a pause button, the outro flies the heart bubbles to the pause button's
 * badge. It then shows the badge and finally removes the extra badge canvas component.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFeedbackRequestPopup : UIScalingPopup
{
	#region Serialized Variables

	[Header("References")]
	[SerializeField] protected Button _yesButton = null;
	[SerializeField] protected Button _noButton = null;
	[SerializeField] protected GameObject _typerOnlyObject = null;
	[SerializeField] protected GameObject _guesserOnlyObject = null;
	[SerializeField] protected ParticleSystem _heartParticles = null;
	[SerializeField]	protected RectTransform _heartBubbleAnimationLayer = null;
	[SerializeField]	protected RectTransform _heartBubbleTargetDummy = null;
	[SerializeField]	protected List<FeedbackRequestHeartBubble> _heartBubbles = new List<FeedbackRequestHeartBubble>();

	[Header("Particle System")]
	[SerializeField]	protected DOTweenValues _heartParticlesInValues = new DOTweenValues(1.5f, Ease.Unset);
	[SerializeField]	protected DOTweenValues _heartParticlesOutValues = new DOTweenValues(1.5f, Ease.Unset);
	[SerializeField]	protected float _heartParticlesLandscapeSpawnWidth = 6f;

	[Header("Heart Bubble Outro Animation")]
	[SerializeField] protected float _heartBubbleOutroDelay = 0.5f;
	[SerializeField] protected Ease _heartBubbleOutroXEase = Ease.InSine;
	[SerializeField] protected Ease _heartBubbleOutroYEase;
	[SerializeField] protected float _heartBubbleOutroBounceScale = 0.5f;
	#endregion

	/// <summary>
	/// Set by ClosePopup and read by ShouldAnimateHeartsToPauseButton while the outro is being
	/// built.
	/// </summary>
	protected bool _acceptedReminder = false;
	/// <summary>
	/// The intro fade-in tween. It is killed before the disable fade and the outro fade, so two
	/// colour tweens never drive the particles at once.
	/// </summary>
	protected Tweener _heartBubblesTweener = null;
	/// <summary>
	/// The running disable or enable fade. It is killed before a new one is built and before the
	/// outro starts.
	/// </summary>
	protected Sequence _enableDisableTransition = null;
	protected AnalyticsManager.NotificationPermission _preRequestNotificationPermission;

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		base.EnterScreen(screenFlowState);
		// Captured before any request is made, so the opened-popup analytics event reports the
		// permission the user had beforehand.
		_preRequestNotificationPermission = PushNotificationHelper.GetNotificationPermissionState();

		// Button listeners are added only for the Input role. ExitScreen removes them under the
		// same role check.
		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
		{
			_typerOnlyObject.SetActive(true);
			_guesserOnlyObject.SetActive(false);
			_yesButton.onClick.AddListener(HandleYesButtonPressed);
			_noButton.onClick.AddListener(HandleNoButtonPressed);
		}
		else
		{
			_typerOnlyObject.SetActive(false);
			_guesserOnlyObject.SetActive(true);
		}

		SetupParticleSystem();

		if (_displayType == SOLBEZODisplayType.Primary)
		{
			AnalyticsManager.Singleton().OpenedNotificationRequestPopup(AnalyticsManager.NotificationOrigin.FeedbackRequest, _preRequestNotificationPermission);
		}
	}

	public void Init(bool animateScrimIntro)
	{
		_animateScrimIntro = animateScrimIntro;
	}

	protected void SetupParticleSystem()
	{
		float particleZRotation = 0f;

		// On the Display role the spawn radius widens and particles are counter-rotated against
		// the primary canvas. For example, a canvas at 90° gives a start rotation of -90 × Deg2Rad
		// ≈ -1.571 radians.
		if (_screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display)
		{
			var shapeModule = _heartParticles.shape;
			shapeModule.radius = _heartParticlesLandscapeSpawnWidth;
			var mainModule = _heartParticles.main;
			particleZRotation = -UIManager.Doubleton(SOLBEZODisplayType.Primary).canvas.transform.localEulerAngles.z * Mathf.Deg2Rad;
			mainModule.startRotationZ = new ParticleSystem.MinMaxCurve(particleZRotation);
		}

		var colorModule = _heartParticles.colorOverLifetime;
		// Particles start as fully transparent white, so Play begins invisible and the tween fades
		// them up to opaque white.
		colorModule.color = new ParticleSystem.MinMaxGradient(new Color(1f, 1f, 1f, 0f));

		_heartParticles.Play();
		_heartBubblesTweener = _heartParticles.DOColorOverLifetime(Color.white, _heartParticlesInValues);
	}

	public override void ExitScreen()
	{
		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
		{
			_yesButton.onClick.RemoveListener(HandleYesButtonPressed);
			_noButton.onClick.RemoveListener(HandleNoButtonPressed);

			// Unhooks the registration callback, so a registration that finishes later does not
			// resolve a popup that has already exited.
			if (PushNotificationHelper.Singleton() != null)
			{
				PushNotificationHelper.Singleton().RemoveNotificationsRegisteredListener(OnNotificationsRegistered);
			}
		}

		base.ExitScreen();
	}

	public override void DisableScreen()
	{
		base.DisableScreen();

		// Stops the intro fade and any earlier fade. It then fades the particles and the scrim to
		// invisible together, using the disabled timing and ease.
		_heartBubblesTweener.Kill();
		KillEnableDisableSequence();

		_enableDisableTransition = DOTween.Sequence();
		var particleColor = new Color(1f, 1f, 1f, 0f);
		_enableDisableTransition.Append(_heartParticles.DOColorOverLifetime(particleColor, _disabledOutFadeTime).SetEase(_disabledOutFadeEase));
		_enableDisableTransition.Join(_scrim.DOColor(_scrimInvisibleColor, _disabledOutFadeTime).SetEase(_disabledOutFadeEase));
	}

	public override void EnableScreen()
	{
		base.EnableScreen();

		KillEnableDisableSequence();

		// The reverse of DisableScreen: the particles go back to white and the scrim back to its
		// cached colour.
		_enableDisableTransition = DOTween.Sequence();
		_enableDisableTransition.Append(_heartParticles.DOColorOverLifetime(Color.white, _enabledInFadeTime).SetEase(_enabledInFadeEase));
		_enableDisableTransition.Join(_scrim.DOColor(_cachedScrimColor, _enabledInFadeTime).SetEase(_enabledInFadeEase));
	}

	protected void KillEnableDisableSequence()
	{
		if (_enableDisableTransition != null)
		{
			_enableDisableTransition.Kill();
		}
	}

	protected override void HandleIntroComplete()
	{
		base.HandleIntroComplete();

		// Once the intro finishes on the Input device, the network layer is asked to push the
		// popup to the other side. This is skipped when no network layer exists.
		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input && SOLBEZONetworkLayer.Doubleton(_displayType) != null)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushFeedbackRequestPopup();
		}
	}
	
	//This is called from SOLBEZO.
	public void CloseGuesserPopup(bool acceptedReminder)
	{
		ClosePopup(acceptedReminder);
	}

	protected void HandleYesButtonPressed()
	{
		if (_displayType == SOLBEZODisplayType.Primary)
		{
			AnalyticsManager.Singleton().ResolvedNotificationRequestPopup(AnalyticsManager.NotificationOrigin.FeedbackRequest, true);
		}

		// Listeners come off first, so further taps cannot start a second registration while this
		// one is pending.
		_yesButton.onClick.RemoveListener(HandleYesButtonPressed);
		_noButton.onClick.RemoveListener(HandleNoButtonPressed);
		// With a support helper, resolution waits for the registration callback. Without one, the
		// popup resolves as accepted at once.
		PushNotificationHelper.Singleton().RegisterForNotifications(OnNotificationsRegistered);

		if (CustomerSupportHelper.Singleton() != null)
		{
			CustomerSupportHelper.Singleton().ScheduleGiveUsFeedbackNotification();	
		}
		else
		{
			OnNotificationsRegistered(false);
		}
	}

	protected void OnNotificationsRegistered(bool userHadAlreadySetThis)
	{
		// The native-dialogue analytics event is only sent when the user had not already set the
		// permission. It reports whether push notifications ended up enabled.
		if (_displayType == SOLBEZODisplayType.Primary && !userHadAlreadySetThis)
		{
			AnalyticsManager.Singleton().ResolvedNativeNotificationDialogue(AnalyticsManager.NotificationOrigin.FeedbackRequest, PushNotificationHelper.GetPushNotificationsEnabled());
		}

		// The popup resolves as accepted whatever permission the user granted.
		ResolveTyperPopup(true);
	}

	protected void HandleNoButtonPressed()
	{
		if (_displayType == SOLBEZODisplayType.Primary)
		{
			AnalyticsManager.Singleton().ResolvedNotificationRequestPopup(AnalyticsManager.NotificationOrigin.FeedbackRequest, false);
		}

		ResolveTyperPopup(false);
	}

	protected void ResolveTyperPopup(bool acceptedReminder)
	{
		// The other side is told first, then the popup closes locally through the same ClosePopup
		// path the guesser reaches via CloseGuesserPopup.
		if (SOLBEZONetworkLayer.Doubleton(_displayType) != null)
		{
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallCloseFeedbackRequestPopup(acceptedReminder);
		}

		ClosePopup(acceptedReminder);
	}

	protected void ClosePopup(bool acceptedReminder)
	{
		_acceptedReminder = acceptedReminder;
		// The heart badge flag is true only on the Display role, and it is only stored for the
		// Primary display type.
		bool hearts = _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Display;

		if (_displayType == SOLBEZODisplayType.Primary && GlobalDataManager.Singleton() != null)
		{
			GlobalDataManager.Singleton().SerializeHeartBadgeEnabled(hearts);
		}
		
		HandleCloseButtonPressed();
	}

	protected void ShowHeartBadgeIfNeeded()
	{
		//We want to show the badge with the number that's guaranteed to put it in front of every other badge.
		int newPromptCount = 0;

		// Finds the highest canvas sorting order among non-null bubbles. For example, orders 3 and
		// 7 give the badge 8. An empty list or all-null list gives 1.
		for (int i = 0; i < _heartBubbles.Count; i++)
		{
			if (_heartBubbles[i] != null && _heartBubbles[i].GetCanvasSortingOrder() > newPromptCount)
			{
				newPromptCount = _heartBubbles[i].GetCanvasSortingOrder();
			}
		}

		newPromptCount = newPromptCount + 1;
		PauseMenuOpenButton.Doubleton(_displayType).AssignNotificationBadgeCanvasComponent(newPromptCount);

		if (CustomerSupportHelper.Singleton() != null)
		{
			//This will ensure the headers' badges are visible if necessary.
			CustomerSupportHelper.Singleton().UpdateBadgeNotificationCounts();
		}
	}

	protected bool ShouldAnimateHeartsToPauseButton()
	{
		// All four conditions must hold. Otherwise the outro is only the base sequence plus the
		// particle fade.
		return _acceptedReminder && CustomerSupportHelper.Singleton() != null
			&& _screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input
			&& PauseMenuOpenButton.Doubleton(_displayType) != null;
	}

	//Called by UIManager to kill the popup at the end of its defined outro sequence setup. Can add additional elements
	protected override Sequence GenerateOutroAnimationSequence()
	{
		// Stops any enable or disable fade, so it cannot tween the particles or the scrim against
		// the outro.
		KillEnableDisableSequence();
		bool shouldAnimateHeartsToPauseButton = ShouldAnimateHeartsToPauseButton();

		if (shouldAnimateHeartsToPauseButton)
		{
			for (int i = 0; i < _heartBubbles.Count; i++)
			{
				if (_heartBubbles[i] != null)
				{
					// Moves the bubbles into the animation layer with worldPositionStays true, so
					// they keep their on-screen place while leaving the popup's hierarchy.
					_heartBubbles[i].rectTransform.SetParent(_heartBubbleAnimationLayer, true);
				}
			}
		}

		Sequence animationSequence = base.GenerateOutroAnimationSequence();

		_heartBubblesTweener.Kill();
		var particleColor = new Color(1f, 1f, 1f, 0f);
		// Join attaches the particle fade to the last step of the base outro, so both run
		// together.
		animationSequence.Join(_heartParticles.DOColorOverLifetime(particleColor, _heartParticlesOutValues));

		if (shouldAnimateHeartsToPauseButton)
		{
			// Each bubble tweens its anchored position toward this dummy's anchored position once
			// the dummy sits on the badge.
			_heartBubbleTargetDummy.position = PauseMenuOpenButton.Doubleton(_displayType).GetNotificationBadgeWorldPosition();
			float maxTrailDelay = 0f;

			//Trails are cut away from their parents in the animation layer, so we need to manually kill them in the same Sequence.
			for (int i = 0; i < _heartBubbles.Count; i++)
			{
				if (_heartBubbles[i] != null)
				{
					animationSequence.AppendCallback(_heartBubbles[i].KillActiveSequence);
				}
			}

			for (int i = 0; i < _heartBubbles.Count; i++)
			{
				if (_heartBubbles[i] != null)
				{
					_heartBubbles[i].SetTrailRendererActive(true);

					if (_heartBubbles[i].GetTrailRendererTimeDelay() > maxTrailDelay)
					{
						maxTrailDelay = _heartBubbles[i].GetTrailRendererTimeDelay();
					}

					// The first bubble's Y move is appended, and every later move is joined to it,
					// so all bubbles fly at once. Separate X and Y eases bend the path.
					var yMovement = _heartBubbles[i].rectTransform.DOAnchorPosY(_heartBubbleTargetDummy.anchoredPosition.y, _heartBubbleOutroDelay).SetEase(_heartBubbleOutroYEase);

					if (i == 0)
					{
						animationSequence.Append(yMovement);
					}
					else
					{	//Join the rest to the first Y movement.
						animationSequence.Join(yMovement);
					}

					animationSequence.Join(_heartBubbles[i].rectTransform.DOAnchorPosX(_heartBubbleTargetDummy.anchoredPosition.x, _heartBubbleOutroDelay).SetEase(_heartBubbleOutroXEase));
					// A punch with vibrato 0 and elasticity 1 gives a single bounce over the
					// flight time.
					animationSequence.Join(_heartBubbles[i].rectTransform.DOPunchScale(new Vector3(_heartBubbleOutroBounceScale, _heartBubbleOutroBounceScale, _heartBubbleOutroBounceScale), _heartBubbleOutroDelay, 0, 1f));
				}
			}

			// After the flight the badge is shown. The interval then lasts as long as the longest
			// trail delay, while joined tweens shrink each bubble to zero over that time. For
			// example, delays of 0.2 and 0.4 give a 0.4 s shrink.
			animationSequence.AppendCallback(ShowHeartBadgeIfNeeded);
			animationSequence.AppendInterval(maxTrailDelay);

			for (int i = 0; i < _heartBubbles.Count; i++)
			{
				if (_heartBubbles[i] != null)
				{
					animationSequence.Join(_heartBubbles[i].rectTransform.DOScale(0f, maxTrailDelay));
				}
			}

			// Runs last, removing the badge canvas component that ShowHeartBadgeIfNeeded assigned.
			animationSequence.AppendCallback(TrailsComplete);
		}

		return animationSequence;
	}

	protected void TrailsComplete()
	{
		if (PauseMenuOpenButton.Doubleton(_displayType) != null)
		{
			PauseMenuOpenButton.Doubleton(_displayType).DestroyNotificationBadgeCanvasComponent();
		}
	}
}
