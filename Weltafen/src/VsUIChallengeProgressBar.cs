/*
 * Draws a percentage as the horizontal scale of a fill image, plus a text label. Init finds both
 * children and starts the bar at 0, so it must run before SetProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{

	public class VsUIChallengeProgressBar : MonoBehaviour
	{
		Transform m_tr_image_status_bar_fill;
		TextMeshProUGUI m_text_percentage;

		public void Init()
		{
			var transform = gameObject.GetComponent<Transform>();

			m_tr_image_status_bar_fill = transform.Find("Image_Status_Bar_Fill");

			var transform_percentage = transform.Find("Text_Percentage");
			m_text_percentage = transform_percentage.GetComponent<TextMeshProUGUI>();

			SetProgress(0);
		}

		public void SetProgress(int _n_percentage)
		{
			// Out-of-range input is clamped to 0–100 and logged with the current time; it is not
			// rejected.
			if (_n_percentage < 0)
			{
				_n_percentage = 0;
				VsLogger.Error("VsChallengeProgressBar - tried to set value < 0! " + Time.time);
			}

			if (_n_percentage > 100)
			{
				_n_percentage = 100;
				VsLogger.Error("VsChallengeProgressBar - tried to set value > 100! " + Time.time);
			}

			// For example, 45 becomes an x-scale of 0.45, which shrinks the fill to 45% of its
			// width around its pivot.
			float n_fill_amount = ((float) _n_percentage) / 100;
			m_tr_image_status_bar_fill.localScale = new Vector3(n_fill_amount, 1, 1);

			m_text_percentage.text = VsUI.Singleton.GetPercentageString(_n_percentage);
		}
	}
}
