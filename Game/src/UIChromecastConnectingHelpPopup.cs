using UnityEngine;

/// <summary>
/// Help popup for Chromecast to tell users what to do when connecting.
/// </summary>
public class UIChromecastConnectingHelpPopup : UIDeviceConnectionHelpPopup
{
}
