public static class PlatformDetectionHelper
{
    /// <summary>
    /// Set-top boxes have no web browser to open links in.
    /// </summary>
    public static bool InternetBrowserSupportedOnThisPlatform()
    {
        return !SOLBEZO.IsSetTopBox();
    }
}
