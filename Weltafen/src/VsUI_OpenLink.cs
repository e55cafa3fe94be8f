using UnityEngine;
using UnityEngine.EventSystems;

namespace Weltafen {

	//This class opens a web link when tapped

	//Add to a Text_Link object with a link attribute <a href="http://google.com">Google.com</a>
	//Click the text to open the associated web link

    [RequireComponent(typeof(TMPro.TextMeshProUGUI))]
    public class VsUI_OpenLink : MonoBehaviour, IPointerClickHandler
    {
        TMPro.TextMeshProUGUI m_TextMeshPro;

        void Awake()
        {
            m_TextMeshPro = GetComponent<TMPro.TextMeshProUGUI>();
        }

        /// <summary>
        /// Uses the current mouse position rather than the event's, and a null camera, which suits
        /// a Screen Space - Overlay canvas.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Check if the mouse intersected any links.
            int n_Index = TMPro.TMP_TextUtilities.FindIntersectingLink(m_TextMeshPro, Input.mousePosition, null);

            // If no link were found, exit the event.
            if (n_Index == -1)
                return;

            // Get information about the link.
            TMPro.TMP_LinkInfo linkInfo = m_TextMeshPro.textInfo.linkInfo[n_Index];

            // The link ID text is opened as-is, so the tag must carry the full address.
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }
}
