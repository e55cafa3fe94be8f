using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// A simple slide tween.
	/// </summary>
	public class VsUI_Animator_Slide : VsUI_Animator
	{
		RectTransform m_rectTr_to_tween;
		
		Vector2 m_v2_start_offset;
		Vector2 m_v2_end_offset;
		Vector2 m_v2_diff_offset;
		
		public VsUI_Animator_Slide(RectTransform _rectTr_to_tween)
		{
			this.m_rectTr_to_tween = _rectTr_to_tween;
		}
		
		/// <summary>
		/// Start a slide tween.
		/// </summary>
		/// <param name="v2_start_offset">The starting anchored position of the specified rectTransform.</param>
		/// <param name="v2_end_offset">The ending anchored position of the specified rectTransform.</param>
		/// <param name="_f_duration">How long (in seconds) is the tween.</param>
		/// <param name="_func_on_tween_done">Optional callback delegate to call when the tween completes.  Note it may never finish if you call another tween.</param>
		/// <remarks>It is OK to perform "off-screen" calculations (values too big or to small).</remarks>
		public void StartTween(Vector2 v2_start_offset, Vector2 v2_end_offset, float _f_duration, CallbackOnAnimationFinished _func_onFinished = null)
		{
			this.m_v2_start_offset	= v2_start_offset;
			this.m_v2_end_offset	= v2_end_offset;
			// The offset difference drives a linear move, e.g. from (0,0) to (100,50) at fraction
			// 0.5 gives (50,25).
			this.m_v2_diff_offset	= this.m_v2_end_offset - this.m_v2_start_offset;
			
			// call super
			StartTween(_f_duration, _func_onFinished);
		}
		
		Vector2 Lerp(float _f_fraction)
		{
			float x_start	= this.m_v2_start_offset.x;
			float x_diff	= this.m_v2_diff_offset.x;
			float x_ans		= x_start + (x_diff * _f_fraction);

			float y_start	= this.m_v2_start_offset.y;
			float y_diff	= this.m_v2_diff_offset.y;
			float y_ans		= y_start + (y_diff * _f_fraction);

			return new Vector2(x_ans, y_ans);
		}
		
		public override void CustomFixedUpdate ()
		{
			// call super()
			base.CustomFixedUpdate();

			float f_fraction_complete	= this.FractionCompleted;
			Vector2 v2_new_anchored_pos	= Lerp(f_fraction_complete);
			
			this.m_rectTr_to_tween.anchoredPosition = v2_new_anchored_pos;
		}
		
		public override void EndTween ()
		{
			// call super ()
			base.EndTween();
			
			// Sets the final position on direct EndTween calls too, since the base only updates
			// the fraction.
			this.m_rectTr_to_tween.anchoredPosition = Lerp(this.FractionCompleted);
		}
	}
}
