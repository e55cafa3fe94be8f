/*
 * Keeps one receipt per pass type in the iOS keychain, as JSON under a key derived from the pass
 * type; saving overwrites, loading deserializes and clearing deletes.
 */
using FSG.iOSKeychain;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Parses & stores receipts in the keychain.
/// </summary>
public static class ReceiptSaver
{
	public static void Save( PassType passType, CustomReceipt receipt ) {
		// Serialize to JSON & save as a giant string key
		var json = JsonUtility.ToJson( receipt );
		Keychain.SetValue( KeychainKeys.GetIAPReceiptKey( passType ), json, true /*overwrite*/ );
	}

	public static void Save( PassType passType, DateTime _purchaseDate, string _transactionID ) {
		CustomReceipt receipt = new CustomReceipt(passType, _purchaseDate, _transactionID);

        Save( passType, receipt);
	}

	public static CustomReceipt LoadReceipt( PassType passType )	{
		var jsonString = Keychain.GetValue( KeychainKeys.GetIAPReceiptKey( passType ) );
		// GetLastActiveProduct treats a null result as no receipt for that pass type.
		return JsonUtility.FromJson<CustomReceipt>( jsonString );
	}

	public static void Clear( PassType passType ) {	
		Keychain.DeleteValue( KeychainKeys.GetIAPReceiptKey( passType ) );
	}

	public static void ClearAll()	{

		List<PassType> passTypeList = EnumHelper.GetEnumAsList<PassType>();

		// None is removed so only real pass types are cleared; List.Remove drops only the first
		// matching entry.
		passTypeList.Remove( PassType.None );

		for (int passTypeIndex = 0; passTypeIndex < passTypeList.Count; passTypeIndex++)
		{
			Clear( passTypeList[passTypeIndex] );
		}
	}
}
