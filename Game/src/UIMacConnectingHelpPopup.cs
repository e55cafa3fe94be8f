/*
 * A Mac connection help popup with no behaviour beyond UIDeviceConnectionHelpPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMacConnectingHelpPopup : UIDeviceConnectionHelpPopup
{
}
