/*
 * Builds the key names used for keychain entries and deletes the stored values for all of them.
 */
using UnityEngine;
using FSG.iOSKeychain;

public class KeychainKeys
{
    public const string AntiCheatKey = "AntiCheatKey";
    private const string IAPReceiptKeyBase = "ReceiptL47q3aT";

    public static void DeleteAllKeychainValues()
    {
        Keychain.DeleteValue(AntiCheatKey);
        Keychain.DeleteValue(GetDeltaDNAUserIDKeychainKey());
        ReceiptSaver.ClearAll();
    }

    public static string GetDeltaDNAUserIDKeychainKey()
    {
        // The key ends with Application.productName, so builds with different product names read
        // separate entries.
        return "DELTADNA_USERID_KEY_09u23r0ij23" + Application.productName;
    }

    public static string GetIAPReceiptKey(PassType passType)
    {
        return passType.ToString() + "Regular" + IAPReceiptKeyBase;
    }
}
