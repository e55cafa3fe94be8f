using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// A simple fade tween.
	/// </summary>
	public class VsUI_Animator_Fade : VsUI_Animator
	{
		CanvasGroup m_canvasGroup_to_tween;

		float m_f_start_alpha;
		float m_f_end_alpha;
		float m_f_diff_alpha;


		public VsUI_Animator_Fade(CanvasGroup _canvasGroup_to_tween)
		{
			this.m_canvasGroup_to_tween = _canvasGroup_to_tween;
		}

		/// <summary>
		/// Start a fade tween.
		/// </summary>
		/// <param name="_f_start_alpha">The starting alpha of the specified canvas group.  Should be between [0, 1].</param>
		/// <param name="_f_end_alpha">The ending alpha of the specified canvas group.  Should be between [0, 1].</param>
		/// <param name="_f_duration">How long (in seconds) is the tween.</param>
		/// <param name="_func_on_tween_done">Optional callback delegate to call when the tween completes.  Note it may never finish if you call another tween.</param>
		/// <remarks>It is OK to set _f_start_alpha or _f_end_alpha higher than 1 or lower than 0 to do a "tick" effect (i.e., making 
		/// something immediately visible, then fading it out, or vice versa).</remarks>
		public void StartTween(float _f_start_alpha, float _f_end_alpha, float _f_duration, CallbackOnAnimationFinished _func_onFinished = null)
		{
			this.m_f_start_alpha	= _f_start_alpha;
			this.m_f_end_alpha		= _f_end_alpha;
			// Start and end outside 0..1 give a jump effect, e.g. 2 to 0 stays fully opaque for
			// the first half since alpha clamps.
			this.m_f_diff_alpha		= this.m_f_end_alpha - this.m_f_start_alpha;

			// call super
			StartTween(_f_duration, _func_onFinished);
		}

		float Lerp(float _f_fraction)
		{
			float start	= this.m_f_start_alpha;
			float diff	= this.m_f_diff_alpha;
			float ans	= start + (diff * _f_fraction);

			return ans;
		}

		public override void CustomFixedUpdate ()
		{
			// call super()
			base.CustomFixedUpdate();

			float f_fraction_complete = this.FractionCompleted;
			float new_alpha = Lerp(f_fraction_complete);

			this.m_canvasGroup_to_tween.alpha = new_alpha;
		}

		public override void EndTween ()
		{
			// call super ()
			base.EndTween();
			
			// Reapplied after the base call so the end alpha is set even when EndTween is called
			// directly, before any callback had a chance.
			this.m_canvasGroup_to_tween.alpha = Lerp(this.FractionCompleted);
		}
	}
}
