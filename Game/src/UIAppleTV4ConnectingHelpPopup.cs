/*
 * Declares a popup type with no members beyond those of UIDeviceConnectionHelpPopup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIAppleTV4ConnectingHelpPopup : UIDeviceConnectionHelpPopup
{
}
