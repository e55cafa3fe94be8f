using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// An ScriptableObject definition of an item which is for sale in the app.
/// This item is one of the actual PRICES.
/// </summary>
[System.Serializable]
[CreateAssetMenu(menuName = "ScriptableObject/IAP/StoreItem", fileName = "NewStoreItem")]
public sealed class IAPStoreItem : ScriptableObject
{
	public string itemId; // should match the product ID assigned to the platforms submitted to.
	public string itemIdDev;
	public IAPProductKind productKind; // should match the product kind assigned to the platforms submitted to.

	/// <summary>
	/// The desired pass type associated with this IAP price tier.
	/// </summary>
	public PassType passType;
    [HideInInspector]
    public int passDuration;

    /// <summary>
    /// passDuration is recomputed from passType whenever the asset loads and is hidden in the
    /// inspector, so edits to it in the asset are overwritten.
    /// </summary>
    public void Awake()
    {
        passDuration = GetPassDuration(passType);
    }

	public string GetId()
	{
		return itemId;
	}

    /// <summary>
    /// No passType = 0 days.
    /// Premium passes return -1.
    /// </summary>
    /// <returns>The pass duration.</returns>
    /// <param name="passType">Pass type.</param>
    private static int GetPassDuration( PassType passType )
    {
        int passDuration = 0;
        switch( passType )
        {
            case PassType.OneDay:
                passDuration = 1;
                break;

            case PassType.ThreeDay:
                passDuration = 3;
                break;

            case PassType.ThirtyDay:
                passDuration = 30;
                break;

            case PassType.None:
            default:
                // Premium types get -1 so that purchase date plus duration lands a day before
                // purchase; any other unmapped type gets 0 days.
                if( PassManager.IsPremiumPass(passType) )
                    passDuration = -1;
                else
                    passDuration = 0;
                break;
        }

        return passDuration;
    }
}
