using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Master list of products which is mapped on to different IAP platforms.
/// </summary>
[System.Serializable]
[CreateAssetMenu(menuName = "ScriptableObject/IAP/PriceGrouping", fileName = "NewPriceGrouping")]
public class IAPPriceGrouping : ScriptableObject
{
    /// <summary>
    /// These are the PRICE elements.
    /// </summary>
    public IAPStoreItem oneDayPass;
    public IAPStoreItem threeDayPass;
    public IAPStoreItem thirtyDayPass;
    public IAPStoreItem lifetimePass;

    /// <summary>
    /// Always returns four entries in this fixed order, including unassigned slots as null, so
    /// callers that index or iterate by position see the same layout for every platform.
    /// </summary>
    public List<IAPStoreItem> GetItemsList()
    {
        List<IAPStoreItem> ret = new List<IAPStoreItem>();
        ret.Add( oneDayPass );
        ret.Add( threeDayPass );
        ret.Add( thirtyDayPass );
        ret.Add( lifetimePass );

        return ret;
    }
}
