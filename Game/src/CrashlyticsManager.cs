using UnityEngine;
using Firebase.Crashlytics;
using Firebase;

/// <summary>
/// Class handling crash reporting.
/// 
/// This is behind a wrapper so that we can change out the 3-party crash reporting service when necessary
/// </summary>
public class CrashlyticsManager
{
    /// <summary>
    /// Set from the Firebase task continuation, which may run off the main thread; every public
    /// method is a no-op until it turns true.
    /// </summary>
    protected static bool _FIREBASE_AVAILABLE = false;

    protected const string CRASHLYTICS_KEY_CONNECTIONTYPE = "Connection Type";
    protected const string CRASHLYTICS_KEY_DELTA_DNA_USER_ID = "deltaDNA_userID";

    public static void InitFirebase()
    {
        // task.Result throws here if the check itself faulted, leaving Firebase marked
        // unavailable.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                // Set a flag here to indicate whether Firebase is ready to use by your app.
                _FIREBASE_AVAILABLE = true;
            } else {
                UnityEngine.Debug.LogError(System.String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }

        });

    }

    /// <summary>
    /// Use this as more of an exception catching or thrown exception handling method
    /// I use CrashlyticsManager.LogException for like catching responses from web servers and whatnot
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="name"></param>
    /// <param name="innerException"></param>
    public static void LogException( string name, string msg, System.Exception innerException = null )
    {

        if(_FIREBASE_AVAILABLE)
		{
            CrashlyticsCustomException ex;
            if(innerException != null)
			{
                ex = new CrashlyticsCustomException(name, msg, innerException);
            } else {
                ex = new CrashlyticsCustomException( name, msg );
            }

            Crashlytics.LogException( ex );
        }
    }
    public static void SetDeltaDNAUserID( string uid )
	{
		if(_FIREBASE_AVAILABLE)
		{
            //uses the "Keys" section of the crashlytics log in the cloud to seperate data while letting
            //the "Search Metadata" aka "logs" to act as the maindear identifier for the admin panel
            Crashlytics.SetCustomKey( CRASHLYTICS_KEY_DELTA_DNA_USER_ID, uid );
		}
	}
    public static void SetConnectionType( SOLBEZOConnectionType type )
    {
        if(_FIREBASE_AVAILABLE)
        {
            //uses the "Keys" section of the crashlytics log in the cloud to seperate data while letting
            //the "Search Metadata" aka "logs" to act as the maindear identifier for the admin panel
            Crashlytics.SetCustomKey( CRASHLYTICS_KEY_CONNECTIONTYPE, type.ToString() );
        }
    }

    public static void LogGamestate( string state )
    {
        if(_FIREBASE_AVAILABLE)
        {
            // The "[GS] " prefix marks game state lines in the Crashlytics log.
            Crashlytics.Log( "[GS] " + state );
        }
    }
}
