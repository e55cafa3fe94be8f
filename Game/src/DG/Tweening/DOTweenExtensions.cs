/*
 * Groups a tween's duration and ease in the serializable DOTweenValues struct and adds overloads
 * of the usual DOTween shortcuts that take it. Each overload calls the stock shortcut with
 * values.duration and then SetEase(values.ease) on the returned tweener. Register hands a tween to
 * a RectTransformBehaviour and returns the same tween so a chain can go on. AppendInvoke queues a
 * callback after a pause. DOColorOverLifetime drives a particle system's colour-over-lifetime
 * module through DOTween.To.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Serializable lets Unity save the struct and edit it in the inspector when it is used as a
	/// field.
	/// </summary>
	[System.Serializable]
	public struct DOTweenValues
	{
		public float duration;
		public Ease ease;
		
		public DOTweenValues(float _duration, Ease _ease)
		{
			duration = _duration;
			ease = _ease;
		}
	}

	public static class DOTweenExtensions
	{
		
		#region Extensions

		/// <summary>
		/// Returns the tween it was given, so it can sit in the middle of a fluent chain.
		/// </summary>
		public static Tween Register(this Tween tween, RectTransformBehaviour rect)
		{
			rect.RegisterTween(tween);
			return tween;
		}

		/// <summary>
		/// The callback fires delay seconds after everything appended before it. For example, after
		/// a 0.5 s tween, AppendInvoke(cb, 1f) fires cb at 1.5 s.
		/// </summary>
		public static Sequence AppendInvoke(this Sequence sequence, TweenCallback callback, float delay)
		{
			return sequence.AppendInterval(delay).AppendCallback(callback);
		}

		#endregion



		#region Normal DG.Shortcuts.46

		//DOTween shortcut with DOTweenValues support
		public static Tweener DOColor(this Image image, Color endValue, DOTweenValues values)
		{
			// SetEase is applied after creation, so values.ease replaces whatever default ease
			// DOTween would use.
			return image.DOColor(endValue, values.duration).SetEase(values.ease);
		}
		public static Tweener DOFade(this Image image, float endValue, DOTweenValues values)
		{
			return image.DOFade(endValue, values.duration).SetEase(values.ease);
		}
		
		public static Tweener DOScale(this RectTransform rectTransform, float endValue, DOTweenValues values)
		{
			return rectTransform.DOScale(endValue, values.duration).SetEase(values.ease);
		}
		public static Tweener DOScale(this RectTransform rectTransform, Vector3 endValue, DOTweenValues values)
		{
			return rectTransform.DOScale(endValue, values.duration).SetEase(values.ease);
		}
		public static Tweener DOScale(this Transform transform, float endValue, DOTweenValues values)
		{
			return transform.DOScale(endValue, values.duration).SetEase(values.ease);
		}
		public static Tweener DOScale(this Transform transform, Vector3 endValue, DOTweenValues values)
		{
			return transform.DOScale(endValue, values.duration).SetEase(values.ease);
		}

		
		/// <summary>
		/// snapping is passed through unchanged; in DOTween it rounds the tweened values to whole
		/// numbers.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform rectTransform, Vector2 endValue, DOTweenValues values, bool snapping = false)
		{
			return rectTransform.DOAnchorPos(endValue, values.duration, snapping).SetEase(values.ease);
		}
		public static Tweener DOAnchorPosX(this RectTransform rectTransform, float endValue, DOTweenValues values, bool snapping = false)
		{
			return rectTransform.DOAnchorPosX(endValue, values.duration, snapping).SetEase(values.ease);
		}
		public static Tweener DOAnchorPosY(this RectTransform rectTransform, float endValue, DOTweenValues values, bool snapping = false)
		{
			return rectTransform.DOAnchorPosY(endValue, values.duration, snapping).SetEase(values.ease);
		}
		
		public static Tweener DOSizeDelta(this RectTransform rectTransform, Vector2 endValue, DOTweenValues values, bool snapping = false)
		{
			return rectTransform.DOSizeDelta(endValue, values.duration, snapping).SetEase(values.ease);
		}
		
		public static Tweener DOFade(this CanvasGroup canvasGroup, float endValue, DOTweenValues values)
		{
			return canvasGroup.DOFade(endValue, values.duration).SetEase(values.ease);
		}

		//DOPunch shortcut with DOTweenValues support
		public static Tweener DOPunchScale(this RectTransform rectTransform, Vector3 punch, DOTweenValues values, int vibrato = 10, float elasticity = 1)
		{
			return rectTransform.DOPunchScale(punch, values.duration, vibrato, elasticity).SetEase(values.ease);
		}
		/// <summary>
		/// A single float becomes a uniform punch on all three axes. For example, 0.2 gives (0.2,
		/// 0.2, 0.2).
		/// </summary>
		public static Tweener DOPunchScale(this RectTransform rectTransform, float punch, DOTweenValues values, int vibrato = 10, float elasticity = 1)
		{
			return rectTransform.DOPunchScale(new Vector3(punch, punch, punch), values.duration, vibrato, elasticity).SetEase(values.ease);
		}

		#endregion
		
		#region Extra DG.Shortcuts.46 (Used for special sequences including particles due to incompatibility with standard ShortcutExtensions)

		//Custom DOColorOverLifetime shortcut (To use with ParticleSystems...) - https://forum.unity.com/threads/cant-tween-color-of-particle-system-using-dotween.466920/
		public static Tweener DOColorOverLifetime(this ParticleSystem particleSystem, Color color, float duration)
		{
			// Particle system modules are structs that wrap the live system, so setting the colour
			// through this local copy still changes the particles. The lambdas below capture this
			// copy.
			var colorOverLifetimeModule = particleSystem.colorOverLifetime;
			// The getter reads the constant colour of the MinMaxGradient. The setter assigns a
			// Color, which converts to a constant-colour MinMaxGradient, so any gradient set
			// before is replaced while the tween runs.
			return DOTween.To(() => colorOverLifetimeModule.color.color, (x) => colorOverLifetimeModule.color = x, color, duration);
		}
		
		//DOColorOverLifetime shortcut with DOTweenValues support
		public static Tweener DOColorOverLifetime(this ParticleSystem particleSystem, Color color, DOTweenValues values)
		{
			// Uses the float-duration overload above and then applies the ease from values.
			return DOColorOverLifetime(particleSystem, color, values.duration).SetEase(values.ease);
		}

		#endregion
	}
}
