/*
 * Serializable purchase record: both constructors store the date as text via DateTime.ToString,
 * and GetPurchaseDate reads it back with DateTime.Parse.
 */
using System;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Serializable receipt data that is stored in the keychain.
/// </summary>
[System.Serializable]
public class CustomReceipt
{
	public string productID;
	public string purchaseDate;
	public string transactionID;

	public CustomReceipt( IPurchaseReceipt receipt )
	{
		productID = receipt.productID;
		purchaseDate = receipt.purchaseDate.ToString();
		transactionID = receipt.transactionID;
	}

	public CustomReceipt( PassType passType, DateTime _purchaseDate, string _transactionID )
	{
		IAPStoreItem product = IAPConfig.Singleton().GetProduct( passType );

		// Without a configured product for the pass type, productID stays null.
		if ( product != null )
		{
			productID = product.GetId();
		}

		purchaseDate = _purchaseDate.ToString();
		transactionID = _transactionID;
	}

	public DateTime GetPurchaseDate()
	{
		return DateTime.Parse( purchaseDate );
	}
}
