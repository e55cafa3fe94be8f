/*
 * Binds one challenge to a list row. Init finds the row's widgets under the "Panel" child by name
 * and hooks up the open button. Show fills those widgets from a VsChallenge and turns the row on,
 * and Hide turns it off. Init has to run before Show, IsVisible or Hide, because those use the
 * references it caches. Opening a row hands the current challenge to the details page and then
 * queues that page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace Weltafen
{

	public class VsUIChallengeItem : MonoBehaviour, iVsScrollableItem<VsChallenge>
	{
		IPaginator<VsChallenge> m_paginator;

		GameObject m_go_self;

		RawImage m_rawImage_challenge;
		RawImage m_rawImage_logo;
		TextMeshProUGUI m_text_title;
		TextMeshProUGUI m_text_description;

		Button m_button_open;

		/// <summary>
		/// Holds the challenge from the last Show call and is null until then; Button_Open and
		/// subclasses read it.
		/// </summary>
		protected VsChallenge m_challenge;

		public virtual void Init()
		{
			// Cached so that Show, Hide and IsVisible all toggle the same object.
			m_go_self = gameObject;
			var transform = m_go_self.GetComponent<Transform>();

			var transform_child = transform.Find("Panel");
			var transform_child_child1 = transform_child.Find("Image_Challenge");
			m_rawImage_challenge = transform_child_child1.GetComponent<RawImage>();

			var transform_child_child2 = transform_child.Find("Image_Logo");
			m_rawImage_logo = transform_child_child2.GetComponent<RawImage>();

			var transform_child_child3 = transform_child.Find("Text_Title");
			m_text_title = transform_child_child3.GetComponent<TextMeshProUGUI>();

			var transform_child_child4 = transform_child.Find("Text_Description");
			m_text_description = transform_child_child4.GetComponent<TextMeshProUGUI>();

			var transform_child_child5 = transform_child.Find("Button_Open");
			m_button_open = transform_child_child5.GetComponent<Button>();
			// The listener calls the virtual Button_Open, so an override in a subclass decides
			// which page opens.
			m_button_open.onClick.AddListener(this.Button_Open);
		}

		public virtual void Button_Open()
		{
			// The challenge is set on the details page before the page is queued, so it has data
			// when it appears.
			VsUI.Singleton.ChallengeDetails.Set(m_challenge);
			VsUI.Singleton.QueuePage(VsUIPage.ChallengeDetails);
		}

		public bool IsVisible()
		{
			return m_go_self.activeSelf;
		}

		public virtual void Show(VsChallenge _challenge)
		{
			m_challenge = _challenge;

			// The returned texture is assigned at once; the download callbacks below are empty, so
			// nothing here reacts when a download finishes.
			m_rawImage_challenge.texture = VsTextureCache.Singleton.GetWebTexture(
					url: m_challenge.prize.imageUrl,
					rect_dimensions: new Rect(0f, 0f, 1f, 1f),
					callback: OnTextureDownloaded_Challenge);

			m_rawImage_logo.texture = VsTextureCache.Singleton.GetWebTexture(
					url: m_challenge.prize.logoUrl,
					rect_dimensions: new Rect(0f, 0f, 1f, 1f),
					callback: OnTextureDownloaded_Logo);

			m_text_title.text = m_challenge.prize.displayName;
			m_text_description.text = m_challenge.displayShortDescription;

			// The row is turned on only after every field has been filled.
			m_go_self.SetActive(true);
		}

		public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb) { }
		public void OnTextureDownloaded_Logo(bool b_is_successful, Texture2D textureWeb) { }

		public void Hide()
		{
			m_go_self.SetActive(false);
		}
	}

}
