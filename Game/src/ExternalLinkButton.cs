/*
 * Button that, on click, opens the serialized _outsideLink in the platform browser, or logs an
 * error naming the intended product type when PlatformDetectionHelper reports no browser support.
 * The click listener is added in Awake after the base class's own setup.
 */
#region Namespaces
using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// Class that handles clicking an external link button
/// </summary>
public class ExternalLinkButton : FeedbackButton
{
    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("Settings")]

    [SerializeField]
    protected string _outsideLink;
    #endregion 

    #region Public Methods
    #endregion

    #region Protected Methods

    protected override void Awake()
    {
        base.Awake();

        onClick.AddListener(() => GoToLink());
    }

    protected void GoToLink()
    {
        if (PlatformDetectionHelper.InternetBrowserSupportedOnThisPlatform())
        {
            Application.OpenURL(_outsideLink);
        }
        else
        {
            Debug.LogError($"Cannot open urls on {SOLBEZO.GetIntendedProductType()}");
        }
    }

    #endregion
}
