using UnityEngine;

/// <summary>
/// Holds the ID for the current connection attempt, built from random digits followed by the device
/// ID with its hyphens removed.
/// </summary>
public class ConnectionIDManager
{
    #region Class Variables
    protected string _connectionID;
    protected static ConnectionIDManager _singleton;
    #endregion Class Variables

    #region Constructor/init methods
    public ConnectionIDManager() { }

    public void Init()
    {
        _singleton = this;
    }
    #endregion Constructor/init methods

    #region ConnectionID methods
    public string GenerateUniqueConnectionID()
    {
        // Save the original seed so we can restore it after using it
        Random.State originalRandomState = Random.state;

        // Seed the ticks off of the time stamp from when we start trying to connect
        Random.InitState((int)System.DateTime.UtcNow.ToBinary());

        // Randomize the time stamp seed so two devices that connected at the same time don't end up with the same result
        string timestampSeedResult = string.Empty;
        for (int i = 0; i < GeneralConfig.Singleton().numDigitsForTimestampSeedResult; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so each digit is from
            // 0 to 8.
            string randomSeed = Random.Range(0, 9).ToString();
            timestampSeedResult += randomSeed;
        }

        // We also use the device's unique identifier to make sure we don't end up with the same ID
        string deviceIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        string deviceIdentifierWithoutHyphens = deviceIdentifier.Replace("-", "");

        SetConnectionID(timestampSeedResult + deviceIdentifierWithoutHyphens);
        Random.state = originalRandomState;
        return _connectionID;
    }

    // Setter
    public void SetConnectionID(string connectionID) { _connectionID = connectionID; }

	// Getters
    public string GetConnectionID()
    {
        if (_connectionID == null)
        {
            CrashlyticsManager.LogException("HandleConnectionSucceeded error", "connectionID was null");
            // After the first failed read, later calls return the empty string without logging
            // again.
            _connectionID = "";
        }
        return _connectionID;
    }

    public static ConnectionIDManager Singleton() { return _singleton; }
    #endregion ConnectionID methods
}
