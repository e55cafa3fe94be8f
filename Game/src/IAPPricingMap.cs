using UnityEngine;

/// <summary>
/// Storage device for IAP prices for each of the platform
/// In order to add support for a platform,
/// we would need to set up a pricing grouping and products to map them to.
/// Within this device we'll sort out the correct mapping.
/// </summary>
[System.Serializable]
[CreateAssetMenu(menuName = "ScriptableObject/IAP/PricingMap", fileName = "NewPricingMap")]
public class IAPPricingMap : ScriptableObject
{
    [SerializeField]
    protected IAPPriceGrouping _groupingAndroid;
    [SerializeField]
    protected IAPPriceGrouping _groupingIosA;
    [SerializeField]
    protected IAPStoreItem[] _premiumItems;

    /// <summary>
    /// Returns the IAP pricing grouping for the current platform.
    /// </summary>
    /// <returns>The price grouping.</returns>
    public IAPPriceGrouping GetPriceGrouping()
    {
        // Any product type not listed as Android, including unknown ones, falls through to the iOS
        // grouping.
        SOLBEZOProductType productType = SOLBEZO.GetIntendedProductType();
        IAPPriceGrouping grouping = null;
        switch( productType )
        {
            case SOLBEZOProductType.AndroidPhone:
            case SOLBEZOProductType.AndroidTablet:
                grouping = _groupingAndroid;
                break;

            case SOLBEZOProductType.iPhone:
            case SOLBEZOProductType.iPad:
            case SOLBEZOProductType.iPodTouch:
            default:
                grouping = _groupingIosA;
                break;
        }

        return grouping;
    }

    /// <summary>
    /// Returns the first premium item whose pass type matches, or null when none does; duplicate
    /// pass types in the array are never reached past the first.
    /// </summary>
    public IAPStoreItem GetPremiumIAPProduct( PassType passType )
    {
        // Throws if the premium items array was never assigned in the asset.
        for ( int productIndex = 0; productIndex < _premiumItems.Length; productIndex++ )
        {
            if ( _premiumItems[productIndex].passType == passType )
                return _premiumItems[productIndex];
        }

        return null;
    }
}
