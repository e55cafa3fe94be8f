/*
 * Opens the app's store page when the product type allows it, and otherwise logs an error naming
 * that product type.
 */
using UnityEngine;

public static class AppStoreHelper
{
    // fields
    private const string APPSTORE_URL_DEFAULT = "http://studio.example/";
    private const string APPSTORE_URL_IOS = "itms-apps://itunes.apple.com/app/id1085847205";
    private const string APPSTORE_URL_TVOS = "itms-apps://itunes.apple.com/app/id1085847205";
    private const string APPSTORE_URL_OSX = "https://itunes.apple.com/us/app/emoji-charades/id1365842454?ls=1&mt=8";
    private const string APPSTORE_URL_GOOGLEPLAY = "https://play.google.com/store/apps/details?id=com.lorrinor.gameone";
    private const string APPSTORE_URL_AMAZON = "";

    // methods

    public static void OpenLinkToAppStorePage()
    {
        if (PlatformHasAppStoreLinking())
        {
            Application.OpenURL(GetAppStoreLink());
        }
        else
        {
            Debug.LogError("Cannot open an app store on " + SOLBEZO.GetIntendedProductType().ToString());
        }
    }

    /// <summary>
    /// Starts from the default URL and then overwrites it, so every call returns the Google Play
    /// URL whatever platform is running.
    /// </summary>
    public static string GetAppStoreLink()
    {
        string appStoreLink = APPSTORE_URL_DEFAULT;

        appStoreLink = APPSTORE_URL_GOOGLEPLAY;

        return appStoreLink;
    }

    /// <summary>
    /// True for every product type except X1; OpenLinkToAppStorePage checks this before opening any
    /// URL.
    /// </summary>
    public static bool PlatformHasAppStoreLinking()
    {
        return SOLBEZO.GetIntendedProductType() != SOLBEZOProductType.X1;
    }
}
