using UnityEngine;
using TMPro;
using UnityEngine.UI;

// Will create an internet popup for this device.
public class UINoInternetPopup : UIScalingPopup
{
    /// <summary>
    /// All behaviour comes from UIScalingPopup.
    /// </summary>
    public UINoInternetPopup()
    {
    }
}
