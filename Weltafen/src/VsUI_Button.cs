/*
 * Extends Button to tint two images by enabled state: a shadow Image on the same object and a
 * child "Fill" Image. Awake caches both and records the shadow's starting color, so OnEnable can
 * restore it after OnDisable has changed it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Weltafen
{
	public class VsUI_Button : Button
	{
		// ======================================================================
		//  Properties ----------------------------------------------------------
		//
		

		private Image m_image_Shadow;
		private Image m_image_Fill;
		private Color m_color_DefaultShadowEnabledColor;


		// ------------------------------------------------------------------
		// Awake --------------------------------------------------

		protected override void Awake()
		{
			m_image_Shadow = GetComponent <Image>();
			// Throws here if no direct child is named "Fill" or that child has no Image.
			m_image_Fill = transform.Find ("Fill").GetComponent <Image>();

			m_color_DefaultShadowEnabledColor = m_image_Shadow.color;
		}
		
		// ------------------------------------------------------------------
		// OnEnable -----------------------------------------------

		protected override void OnEnable()
		{
			base.OnEnable();

			// Outside play mode, both handlers skip the tinting and leave the colors as authored.
			if ( Application.isPlaying )
			{
				if ( m_image_Fill.gameObject.activeSelf )
				{
					m_image_Fill.color = colors.normalColor;
					m_image_Shadow.color = m_color_DefaultShadowEnabledColor;
				}
				else
				{
					// With Fill inactive, the shadow image alone shows the button color.
					m_image_Shadow.color = colors.normalColor;
				}
			}
		}
		
		// ------------------------------------------------------------------
		// OnDisable ----------------------------------------------

		protected override void OnDisable()
		{
			base.OnDisable();

			if ( Application.isPlaying )
			{
				if ( m_image_Fill.gameObject.activeSelf )
				{
					m_image_Fill.color = colors.disabledColor;
					// Example: disabled (0.5, 0.5, 0.5, 1) over shadow (0, 0, 0, 0.4) gives (0.25,
					// 0.25, 0.25, 0.7). OnEnable resets the shadow from the recorded color, so
					// repeated cycles do not compound.
					m_image_Shadow.color = AverageColors (colors.disabledColor, m_image_Shadow.color);
				}
				else
				{
					m_image_Shadow.color = colors.normalColor;
				}
			}
		}

		// ------------------------------------------------------------------
		// AverageColors ------------------------------------------

		private Color AverageColors (Color color_A, Color color_B)
		{
			return new Color ((color_A.r + color_B.r) / 2f, (color_A.g + color_B.g) / 2f, (color_A.b + color_B.b) / 2f, (color_A.a + color_B.a) / 2f);
		}
	}
}
