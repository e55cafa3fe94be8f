/*
 * Wipes all keychain values once, in Start, when this component's object first becomes active.
 */
using UnityEngine;

public class KeychainResetter : MonoBehaviour
{
    private void Start()
    {
        KeychainKeys.DeleteAllKeychainValues();
    }
}
