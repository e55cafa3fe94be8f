/*
 * Declares a popup type that adds nothing beyond UIPopup.
 */
using UnityEngine;

public class UINewDeviceDiscoveryPopup : UIPopup {
}
