using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// A master controller that can be used to tween UI elements using various tween types (e.g. "fade" or "slide", etc.)
	/// </summary>
	public class VsUI_Animator
	{
		float m_f_start_time;
		float m_f_duration;
		protected CallbackOnAnimationFinished m_func_onFinished;
		public bool IsAnimating { get; private set; }
		public float FractionCompleted { get; private set; }

		public void StartTween(float _f_duration, CallbackOnAnimationFinished _func_onFinished)
		{
			// A non-positive duration is rejected and any running tween keeps going.
			if (_f_duration <= 0.0f)
			{
				VsLogger.Error("StartTween - tried to pass in zero or negative duration! " + Time.time);
				return;
			}

			// Unscaled real time, so tweens still run when the game is paused by time scale.
			this.m_f_start_time		= Time.realtimeSinceStartup;
			this.m_f_duration		= _f_duration;
			this.m_func_onFinished	= _func_onFinished;

			this.IsAnimating = true;
		}

		public virtual void CustomFixedUpdate()
		{
			if (!this.IsAnimating)
				return;

			float cur_time		= Time.realtimeSinceStartup;
			float diff_time		= cur_time - this.m_f_start_time;

			// tween is over, force it to end
			if (diff_time >= this.m_f_duration)
			{
				// Ending sets the fraction to 1, so the last frame lands exactly on the end value.
				EndTween();
			}
			// otherwise, continue this tween
			else
			{
				this.FractionCompleted = diff_time / this.m_f_duration;
			}
		}

		public virtual void EndTween()
		{
			this.FractionCompleted = 1.0f;

			this.IsAnimating = false;

			if (m_func_onFinished != null)
				m_func_onFinished();
		}
	}
}
