/*
 * Loads the install ID from AnalyticsManager's pref in Init; an empty or missing value marks a
 * fresh install, and a new GUID is then generated and saved.
 */
using UnityEngine;


public class InstallTracker
{
	#region Install ID Variables
    protected string _installId;
    protected bool _freshInstall;

    public string installId { get { return _installId; } }
    public bool freshInstall { get { return _freshInstall; } }
	#endregion Install ID Variables

	protected static InstallTracker _singleton;

    public void Init()
    {
        _installId = AnalyticsManager.Singleton().installIdPref.LoadValue();
        // Must be worked out before generation, since GenerateNewInstallID replaces the empty
        // value.
        _freshInstall = string.IsNullOrEmpty(_installId);

        if (_freshInstall)
        {
            GenerateNewInstallID();
        }

        // Assigned last, so Singleton() stays null until Init completes.
        _singleton = this;
    }

	#region Id methods
    // Generate a unique ID
    public string GenerateNewInstallID()
    {
        SetInstallID(System.Guid.NewGuid().ToString());
        return _installId;
    }

    protected void SetInstallID(string installId) 
    {
        _installId = installId;
        AnalyticsManager.Singleton().installIdPref.SetValue(_installId);
    }
	#endregion Id methods

    #region Statistic class methods
    public static InstallTracker Singleton() { return _singleton; }
    #endregion Statistic class methods
}
