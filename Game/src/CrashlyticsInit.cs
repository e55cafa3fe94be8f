using Firebase;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Attach this to a GlobalGM or equivelant and then whatever crashlytics calls I make
/// on my own should work !!!
/// </summary>
public class CrashlyticsInit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Starts the asynchronous dependency check; Crashlytics calls made before it finishes are
        // dropped.
        CrashlyticsManager.InitFirebase();
    }
}
