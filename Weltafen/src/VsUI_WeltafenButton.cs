/*
 * Floating button kept as a single instance across scene loads: the first Awake keeps its root
 * alive and later instances destroy their own roots. Init must be called to hook up the click and
 * find the badge children. Refresh reads the unviewed-prize count from VersusManager and shows a
 * badge, using the larger background for counts above 9. Clicking clears the badge and then opens
 * the main UI. The accessor properties search the children again on every read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Weltafen
{
    /// <summary>
    /// Floating button that opens Weltafen and shows a badge with the number of unviewed prizes.
    /// </summary>
    public class VsUI_WeltafenButton : MonoBehaviour
    {
        /// <summary>
        /// Not shown in the Inspector; Refresh puts whichever sprite fits the count onto the badge
        /// background.
        /// </summary>
        [HideInInspector]
        public Sprite NotificationBackgroundSmallSprite;
        [HideInInspector]
        public Sprite NotificationBackgroundLargeSprite;

        TextMeshProUGUI m_text_NotificationPrizeCount;
        Image m_image_NotificationBackground;

        Button m_button;

        /// <summary>
        /// Static and set by the first instance's Awake.
        /// </summary>
        public static VsUI_WeltafenButton Singleton;

        void Awake()
        {
            if (Singleton == null)
            {
                Singleton = this;

                // The whole root is preserved so the button survives scene loads.
                DontDestroyOnLoad(transform.root.gameObject);
            }
            else if (Singleton != this)
            {
                // Destroys the entire root of any later duplicate, including everything else under
                // that root.
                Destroy(transform.root.gameObject);
            }
        }

        public void Init()
        {
            m_button = GetComponent<Button>();
            m_button.onClick.AddListener(Button_OpenWeltafen);

            m_text_NotificationPrizeCount = GetChildComponent<TextMeshProUGUI>("Text_Notification");
            m_image_NotificationBackground = GetChildComponent<Image>("Image_NotificationBackground");

            Refresh();
        }

        public void Refresh()
        {
            // Counts only prizes not yet viewed on the details page.
            int n_unviewed_prize_count = VersusManager.Singleton.GetCountOfUnviewedPrizes(VsMeansOfViewingPrize.DetailsPage);

            if (n_unviewed_prize_count > 0) {
                m_text_NotificationPrizeCount.text = n_unviewed_prize_count.ToString();
                m_image_NotificationBackground.gameObject.SetActive(true);

                // For example, 12 uses the large background and 9 the small one.
                if (n_unviewed_prize_count > 9) {
	                m_image_NotificationBackground.sprite = NotificationBackgroundLargeSprite;
            	} else {
            		m_image_NotificationBackground.sprite = NotificationBackgroundSmallSprite;
            	}
            } else {
                m_text_NotificationPrizeCount.text = string.Empty;
                m_image_NotificationBackground.gameObject.SetActive(false);
            }
        }

        void Button_OpenWeltafen()
        {
            // Only the badge display is cleared here; the next Refresh recomputes it from
            // VersusManager.
            m_text_NotificationPrizeCount.text = string.Empty;
            m_image_NotificationBackground.gameObject.SetActive(false);
			
            VsUI.Singleton.OpenWeltafen();
        }

        public T GetChildComponent<T>(string name, bool includeInactive = false) where T : Component
        {
            return new List<T>(GetComponentsInChildren<T>(includeInactive)).Find(c => c.name == name);
        }


        #region VariableAccessor

        public Button OpenWeltafenButton
        {
            // GetComponentInChildren checks this object first, so this returns the first Button
            // found in the hierarchy.
            get { return GetComponentInChildren<Button>(); }
        }

        public Image OpenWeltafenButtonImage
        {
            get { return GetComponentInChildren<Button>().image; }
        }
        
        public Image NotificationBackgroundImage
        {
            get { return GetChildComponent<Image>("Image_NotificationBackground"); }
        }

        public TextMeshProUGUI NotificationText
        {
            // Returns the first TextMeshProUGUI in the hierarchy, not the child looked up by name
            // in Init.
            get { return GetComponentInChildren<TextMeshProUGUI>(); }
        }

        #endregion
    }
}
