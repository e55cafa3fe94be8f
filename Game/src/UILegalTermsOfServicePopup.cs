/*
 * A terms-of-service popup with no behaviour beyond UIAutoScrollingPopup.
 */
using UnityEngine;

public class UILegalTermsOfServicePopup : UIAutoScrollingPopup
{
	
}
