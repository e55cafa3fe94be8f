/*
 * Shows or hides a message explaining why a list is empty. Init finds the title and description
 * texts and starts hidden by passing NotEmpty. Set hides the message for NotEmpty; for any other
 * status it shows the message and writes fixed texts for that status.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
	public class VsUI_EmptyListMessage : MonoBehaviour
	{
		GameObject m_go_emptyListMessage;

		TextMeshProUGUI m_text_title;
		TextMeshProUGUI m_text_description;

		public void Init()
		{
			// The message's own GameObject is the one Set toggles.
			m_go_emptyListMessage = gameObject;
			var transform = m_go_emptyListMessage.GetComponent<Transform>();

			var transform_title = transform.Find("Text_EmptyListTitle");
			m_text_title = transform_title.GetComponent<TextMeshProUGUI>();

			var transform_description = transform.Find("Text_EmptyListDescription");
			m_text_description = transform_description.GetComponent<TextMeshProUGUI>();

			// Starts hidden until a caller reports an empty status.
			Set(VsContentResultsStatus.NotEmpty);
		}

		public void Set(VsContentResultsStatus _contentResultsStatus)
		{
			// NotEmpty returns early, so the texts keep whatever they held before.
			if (_contentResultsStatus == VsContentResultsStatus.NotEmpty)
			{
				m_go_emptyListMessage.SetActive(false);
				return;
			}

			m_go_emptyListMessage.SetActive(true);

			// A status with no matching case shows the message with the texts left over from the
			// previous call.
			switch (_contentResultsStatus)
			{
				case VsContentResultsStatus.NoAvailableChallenges:
					m_text_title.text = "No Challenges Available";
					m_text_description.text = "There are no challenges available in your current location.";
					break;

				case VsContentResultsStatus.NoActiveChallenges:
					m_text_title.text = "No Challenges in Progress";
					m_text_description.text = "Go to \"New\", once you start a challenge, your progress will display here.";
					break;

				case VsContentResultsStatus.NoPrizes:
					m_text_title.text = "No Prizes Won";
					m_text_description.text = "You will be able to view all the prizes you've won here once you win challenges.";
					break;

				case VsContentResultsStatus.NoSweepstakes:
					m_text_title.text = "No Sweepstakes Entries Won";
					m_text_description.text = "You will be able to view all the entries you've won once you win challenges that give you a sweepstake entry.";
					break;

				case VsContentResultsStatus.LocationServicesOff:
					m_text_title.text = "Location service not found";
					m_text_description.text = "Please allow Weltafen to access your location in your device settings to view all challenges available in your current location.";
					break;

				case VsContentResultsStatus.CommunicationsServicesOff:
					m_text_title.text = "Communications service not found";
					m_text_description.text = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam congue elit non lobortis tincudunt.";
					break;
			}
		}
	}
}
