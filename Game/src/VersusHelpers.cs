/*
 * Static helpers for the versus feature: they request the two popup images, decide whether the
 * typer device should show the Weltafen banner, and keep that decision in one static flag. On an
 * input device, CacheAndSyncWeltafenBannerState writes the flag and, when the network layer is
 * active, sends it to the primary display. GetTyperShouldShowWeltafenBanner reads the flag back.
 */
using UnityEngine;
using Weltafen;

public static class VersusHelpers
{
    #region Static Variables
    #endregion
    #region Static Functions

    
    


    /// <summary>
    /// Starts a request for the prize image and one for the brand logo, each through VsTextureCache
    /// with its own callback.
    /// </summary>
    public static void PrecachePrizeImages(VsGuesserPopupData popupData)
    {
        VsTextureCache.Singleton.GetWebTexture(popupData.prizeImageURL, new Rect(0, 0, 1, 1), OnTextureDownloaded_PrizeImage);
        VsTextureCache.Singleton.GetWebTexture(popupData.prizeBrandLogoURL, new Rect(0, 0, 1, 1), OnTextureDownloaded_BrandLogo);
    }

    private static void OnTextureDownloaded_PrizeImage(bool successful, Texture2D texture)
    {
    }

    private static void OnTextureDownloaded_BrandLogo(bool successful, Texture2D texture)
    {
    }

    /// <summary>
    /// Shared by the whole process; false until CacheAndSyncWeltafenBannerState or
    /// SetTyperShowingWeltafenBanner sets it.
    /// </summary>
    private static bool _typerShowingWeltafenBanner = false;
    public static void SetTyperShowingWeltafenBanner(bool showingBanner)
    {
        _typerShowingWeltafenBanner = showingBanner;
    }

    public static bool GetTyperShouldShowWeltafenBanner()
    {
        return _typerShowingWeltafenBanner;
    }

    /// <summary>
    /// True only for the four Apple and Android phone and tablet categories; any other category
    /// returns false.
    /// </summary>
    public static bool PlatformSupportsWeltafenUI()
    {
        SOLBEZOProductCategory productCategory = SOLBEZO.GetProductCategory();
        if (productCategory == SOLBEZOProductCategory.ApplePhone ||
            productCategory == SOLBEZOProductCategory.AppleTablet ||
            productCategory == SOLBEZOProductCategory.AndroidPhone ||
            productCategory == SOLBEZOProductCategory.AndroidTablet)
        {
            return true;
        }
        return false;
    }

    public static bool DetermineShouldShowWeltafenBanner(SOLBEZOProductType otherDeviceProductType)
    {
        // A device without the Weltafen UI (a TV, a computer) never starts VersusManager: no region is confirmed there.
        bool regionSupported = VersusManager.Singleton != null && VersusManager.Singleton.ValidRegionConfirmed;
        // Any product type other than X1 counts as supporting the full-screen UI. Example: with
        // the region confirmed and the other device reporting X1, the result is false.
        bool deviceSupportsFullScreenUI = (otherDeviceProductType != SOLBEZOProductType.X1) ? true : false;

        bool shouldShow = regionSupported && deviceSupportsFullScreenUI;
        return shouldShow;
    }

    public static void CacheAndSyncWeltafenBannerState(SOLBEZODeviceRole deviceRole)
    {
        // Devices in any other role leave the flag untouched and send nothing.
        if (deviceRole == SOLBEZODeviceRole.Input)
        {
            // Unconnected (the store from the pause menu) this device is the only one to judge, and nobody is told.
            SOLBEZODiscoveredDeviceOption otherDevice = SOLBEZO.GetConnectedDeviceOption();
            // Judges by the connected device's product type, or by the intended product type when
            // nothing is connected.
            SetTyperShowingWeltafenBanner(DetermineShouldShowWeltafenBanner(otherDevice != null ? otherDevice.productType : SOLBEZO.GetIntendedProductType()));
            if (SOLBEZO.IsNetworkLayerActive())
            {
                SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(_typerShowingWeltafenBanner);
            }
        }
    }

    #endregion Static Functions

}
