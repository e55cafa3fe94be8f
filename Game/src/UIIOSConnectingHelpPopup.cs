/*
 * An iOS connection help popup with no behaviour beyond UIDeviceConnectionHelpPopup.
 */
using UnityEngine;

public class UIIOSConnectingHelpPopup : UIDeviceConnectionHelpPopup
{
}
