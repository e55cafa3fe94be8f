/*
 * Builds and drives one scroll-list row for a won prize. Init caches the row's child widgets and
 * wires the open button. Show then fills the pictures from the texture cache, writes the won date
 * and activates the row, and Hide deactivates it. The button routes to the sweepstake or
 * prize-action page based on the prize shown last, so Show must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{

	/// <summary>
	/// List row for a won prize. Init must run before Show; children are found by name under
	/// "Panel".
	/// </summary>
	public class VsUIPrizeItem : MonoBehaviour, iVsScrollableItem<VsPrize>
	{
		/// <summary>
		/// Set in Init; IsVisible, Show and Hide all use it, so calling them before Init throws.
		/// </summary>
		GameObject m_go_self;
		RawImage m_rawImage_challenge;
		RawImage m_rawImage_logo;
		TextMeshProUGUI m_text_status;
		GameObject m_go_expired;
		Button m_button_open;
		/// <summary>
		/// Last prize passed to Show; Button_Open reads it to choose and fill the details page.
		/// </summary>
		VsPrize m_prize;

		public void Init()
		{
			m_go_self = gameObject;
			var transform = m_go_self.GetComponent<Transform>();

			var transform_child = transform.Find("Panel");
			var transform_child_child1 = transform_child.Find("Image_Challenge");
			m_rawImage_challenge = transform_child_child1.GetComponent<RawImage>();

			var transform_child_child2 = transform_child.Find("Image_Logo");
			m_rawImage_logo = transform_child_child2.GetComponent<RawImage>();

			var transform_child_child3 = transform_child.Find("Text_Status");
			m_text_status = transform_child_child3.GetComponent<TextMeshProUGUI>();

			var transform_child_child4 = transform_child.Find("Image_Expired");
			m_go_expired = transform_child_child4.gameObject;

			var transform_child_child5 = transform_child.Find("Button_Open");
			m_button_open = transform_child_child5.GetComponent<Button>();
			// Each Init call adds another listener, so running it twice would queue the page twice
			// per click.
			m_button_open.onClick.AddListener(this.Button_Open);
		}

		public void Button_Open()
		{
			// Sweepstake tickets open their own details page; every other prize opens the prize
			// action page.
			if (m_prize.IsSweepstakeTicket)
			{
				VsUI.Singleton.SweepstakeDetails.Set(m_prize);
				VsUI.Singleton.QueuePage(VsUIPage.SweepstakeDetails);
			}
			else
			{
				VsUI.Singleton.PrizeDetailsAction.Set(m_prize);
				VsUI.Singleton.QueuePage(VsUIPage.PrizeDetailsAction);

			}
		}

		public bool IsVisible()
		{
			// Reads the row's own active flag only, as the challenge row does.
			return m_go_self.activeSelf;
		}

		public void Show(VsPrize _prize)
		{
			m_prize = _prize;

			m_rawImage_challenge.texture = VsTextureCache.Singleton.GetWebTexture(
					url: m_prize.imageUrl,
					rect_dimensions: new Rect(0f, 0f, 1f, 1f),
					callback: OnTextureDownloaded_Challenge);

			m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(
					url: m_prize.logoUrl,
					rect_dimensions: new Rect(0f, 0f, 1f, 1f),
					callback: OnTextureDownloaded_Logo);

			// The status line shows when the prize was won.
			m_text_status.text = m_prize.GetDateWonAtString();

			bool b_hide_expired_mark = false;
			// The expired mark is always hidden by this method.
			m_go_expired.SetActive(b_hide_expired_mark);

			m_go_self.SetActive(true);
		}

		public void Show(IPaginator<VsPrize> _paginator, int _n_page_index, int _n_item_index)
		{
		}

		public void Hide()
		{
			// Only deactivates; the textures, text and m_prize from the last Show stay until the
			// next Show overwrites them.
			m_go_self.SetActive(false);
		}

		public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb) { }
		public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb) { }
	}
}
