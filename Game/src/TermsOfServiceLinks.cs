/*
 * Opens an external page when a tagged link inside a TextMeshPro text is clicked. On each click,
 * it finds the link under the press position, reads that link's ID and compares it against four
 * configured IDs. A match opens the paired URL or mail address with Application.OpenURL. Clicks
 * outside links and unmatched IDs do nothing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class TermsOfServiceLinks : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private TextMeshProUGUI _text;
    [SerializeField]
    protected string appleTermsLinkID = "appleTerms";
    [SerializeField]
    protected string appleTermsURL = "https://www.apple.com/legal/internet-services/itunes/us/terms.html";
    [SerializeField]
    protected string androidTermsLinkID = "androidTerms";
    [SerializeField]
    protected string androidTermsURL = "https://play.google.com/intl/en-us_us/about/play-terms.html";
    [SerializeField]
    protected string legalPageLinkID = "legalPage";
    [SerializeField]
    protected string legalPageURL = "https://www.studio.example/legal";
    [SerializeField]
    protected string lawyerEmailLinkID = "lawyerEmail";
    [SerializeField]
    protected string lawyerEmailURL = "mailto:counsel@lawfirm.example";

    public void OnPointerClick(PointerEventData eventData)
    {
        // Hit testing uses the position where the pointer went down, projected through
        // Camera.main; -1 means no link was hit.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, eventData.pressPosition, Camera.main);

        if (linkIndex != -1)
        { // was a link clicked?
            TMP_LinkInfo linkInfo = _text.textInfo.linkInfo[linkIndex];
            string linkID = linkInfo.GetLinkID();
            // The first matching branch wins, so if two configured IDs were equal, only the
            // earlier URL would ever open.
            if (linkID == appleTermsLinkID)
            {
                Application.OpenURL(appleTermsURL);
            }
            else if (linkID == androidTermsLinkID)
            {
                Application.OpenURL(androidTermsURL);
            }
            else if (linkID == legalPageLinkID)
            {
                Application.OpenURL(legalPageURL);
            }
            else if (linkID == lawyerEmailLinkID)
            {
                Application.OpenURL(lawyerEmailURL);
            }
        }
    }
}
