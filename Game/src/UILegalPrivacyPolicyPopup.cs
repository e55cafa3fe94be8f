/*
 * A privacy policy popup with no behaviour beyond UIAutoScrollingPopup.
 */
using UnityEngine;

public class UILegalPrivacyPolicyPopup : UIAutoScrollingPopup
{
	
}
