/*
 * Extends the challenge row with a status label and a progress bar for challenges already under
 * way. Init runs the base lookup and then finds the extra children and initialises the bar. Show
 * fills the shared fields first and then picks one status text. The open button leads to the
 * in-progress details page instead of the plain details page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace Weltafen
{
	public class VsUIChallengeProgressItem : VsUIChallengeItem
	{
		TextMeshProUGUI m_text_status;
		VsUIChallengeProgressBar m_progressBar;
		GameObject m_go_status_label;

		public override void Init()
		{
			base.Init();

			// The base class does not keep "Panel", so it is looked up again here.
			var transform = base.transform.Find("Panel");

			// The label's GameObject is kept so Show can toggle it; its Transform is found again
			// to reach the "Text" child.
			m_go_status_label = transform.Find("Image_Status_Label").gameObject;
			var transform_child = transform.Find("Image_Status_Label");

			var transform_child_child1 = transform_child.Find("Text");
			m_text_status = transform_child_child1.GetComponent<TextMeshProUGUI>();

			var transform_child2 = transform.Find("VsChallengeProgressBar");
			m_progressBar = transform_child2.GetComponent<VsUIChallengeProgressBar>();
			// The bar needs its own Init before SetProgress can be used; that Init also resets the
			// bar to 0.
			m_progressBar.Init();
		}
		
		public override void Button_Open()
		{
			VsUI.Singleton.ChallengeInProgressDetails.Set(m_challenge);
			VsUI.Singleton.QueuePage(VsUIPage.ChallengeInProgressDetails);
		}

		public override void Show(VsChallenge _challenge)
		{
			// base.Show runs first so that m_challenge and the shared fields are set before the
			// status is chosen.
			base.Show(_challenge);


			//Following logic shows either:
			// 1) time remaining 
			// 2) that an attempt has expired, or
			// 3) that a challenge's actual progress is pending

			if (_challenge.IsExpired)
			{
				// Expiry is checked first, so an expired challenge that is also ineligible shows
				// TimeRemainingMessage, not "Challenge postponed".
				m_text_status.text = _challenge.TimeRemainingMessage;
				m_go_status_label.SetActive(true);
			}
			else if (!_challenge.isEligible || !VersusManager.Singleton.HasAllowedLocationPermission)
			{
				// This applies when the challenge is ineligible or location permission is missing,
				// whatever showTimeRemaining says.
				m_text_status.text = "Challenge postponed";
				m_go_status_label.SetActive(true);
			}
			else if (_challenge.showTimeRemaining)
			{
				m_text_status.text = _challenge.TimeRemainingMessage;
				m_go_status_label.SetActive(true);

			}
			else
			{
				// When no case applies, the text is cleared and the label hidden.
				m_text_status.text = string.Empty;
				m_go_status_label.SetActive(false);
			}

			int n_percentage = _challenge.progressPercentage;
			// Progress is set in every branch; the bar clamps values outside 0–100.
			m_progressBar.SetProgress(n_percentage);
				
		}
	}
}
