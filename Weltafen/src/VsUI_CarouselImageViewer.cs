/*
 * Shows a main image and up to two secondary images in a horizontally scrolling view with three
 * pip indicators. Awake takes the active and default pip colours from the first two pips' scene
 * colours, caches the components and hooks the scrollbar. Setup loads the textures, shows only the
 * slots that have a URL, sizes the scroll content and resets to the first image. UpdatePips then
 * follows the scrollbar, using the m_n_ImageCount value that Setup stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Weltafen
{
	public class VsUI_CarouselImageViewer : MonoBehaviour
	{
		RawImage[] m_rawimage_Images;
		Image[] m_images_Pips;
		Scrollbar m_scrollbar_Prizes;

		Color m_color_DefaultPipColor;
		Color m_color_ActivePipColor;

		int m_n_ImageCount;
		
		void Awake()
		{
			// These colours are read before anything changes them: pip 0's scene colour counts as
			// active and pip 1's as default.
			m_color_ActivePipColor = GetChildComponent<Image>("Image_Pip0").color;
			m_color_DefaultPipColor = GetChildComponent<Image>("Image_Pip1").color;
			Initialize();
		}

		void Initialize()
		{
			// Setup fills slots 0 to 2 of this array, so the order of the RawImage children
			// decides where each URL goes.
			m_rawimage_Images = GetComponentsInChildren<RawImage>();
			m_images_Pips = new Image[] { GetChildComponent<Image>("Image_Pip0"), GetChildComponent<Image>("Image_Pip1"), GetChildComponent<Image>("Image_Pip2") };
			m_scrollbar_Prizes = GetChildComponent<Scrollbar>("Scrollbar_Prizes");

			m_scrollbar_Prizes.onValueChanged.AddListener(UpdatePips);
		}

		void UpdatePips(float value)
		{
			// Maps the scrollbar's 0–1 value to an image index. With 3 images, 0.6 gives
			// RoundToInt(1.2) = 1 and 0.8 gives RoundToInt(1.6) = 2; with 1 image the index is
			// always 0.
			int n_current_image_index = Mathf.RoundToInt(value * (m_n_ImageCount - 1));

			for (int i = 0; i < m_images_Pips.Length; i++) {
				m_images_Pips[i].color = m_color_DefaultPipColor;
			}
			m_images_Pips[n_current_image_index].color = m_color_ActivePipColor;	
		}

		public void Setup(string mainImageUrl, string[] secondaryImageUrls)
		{
            
			m_rawimage_Images[0].texture = VsTextureCache.Singleton.GetWebTexture( mainImageUrl, new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);

			// All pips are turned on first; the loop then hides those without a secondary image.
			foreach(Image image in m_images_Pips)
			{
				image.gameObject.SetActive(true);
			}

			// There are only two secondary slots, 1 and 2, so URLs past the second are ignored.
			for (int i = 1; i < 3; i++) {

				if (i - 1 < secondaryImageUrls.Length) {

					m_images_Pips[i].gameObject.SetActive(true);
					m_rawimage_Images[i].gameObject.SetActive(true);
					m_rawimage_Images[i].texture = VsTextureCache.Singleton.GetWebTexture(secondaryImageUrls[i-1], new Rect(0, 0, 1, 1), OnTextureDownloaded_Challenge);
					
				} else {

					m_images_Pips[i].gameObject.SetActive(false);
   					m_rawimage_Images[i].gameObject.SetActive(false);
				}
			}

			// Resets the scroll position and pip colours so the first image is highlighted
			// whatever the earlier state.
			m_scrollbar_Prizes.value = 0;
			m_images_Pips[0].color = m_color_ActivePipColor;
			m_images_Pips[1].color = m_color_DefaultPipColor;
			m_images_Pips[2].color = m_color_DefaultPipColor;

			// For example, 5 secondary URLs give min(5, 2) + 1 = 3 images.
			m_n_ImageCount = Mathf.Min(secondaryImageUrls.Length, 2) + 1;
			// includeInactive is true, so the scroll view is found even when it is inactive.
			var scroll_transform = GetChildComponent<ScrollRect>("Scroll View", true);
            m_scrollbar_Prizes.value = 0;
            scroll_transform.content.offsetMin = new Vector2(0, scroll_transform.content.offsetMin.y);
            // The content grows 262 units for each extra image: 3 images give a right offset of
            // 524, and 1 image gives 0.
            scroll_transform.content.offsetMax = new Vector2((m_n_ImageCount-1) * 262, scroll_transform.content.offsetMax.y);
            scroll_transform.horizontal = true;
            // With no secondary images, pip 0 is hidden as well and horizontal scrolling is turned
            // off.
            if (secondaryImageUrls.Length == 0)
            {
                m_images_Pips[0].gameObject.SetActive(false);
                scroll_transform.horizontal = false;
            }
        }

		public T GetChildComponent<T>(string name, bool includeInactive = false) where T : Component
		{
			// Searches children by GameObject name and returns the first match, or null if there
			// is none.
			return new List<T>(GetComponentsInChildren<T>(includeInactive)).Find(c => c.name == name);
		}

        public void OnTextureDownloaded_Challenge(bool b_is_successful, Texture2D textureWeb) { }
    }

}
