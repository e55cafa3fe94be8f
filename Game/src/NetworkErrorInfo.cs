/*
 * Builds an error-code lookup from a NetworkErrorData asset and hands out presets by code. A known
 * code returns its stored preset, with empty button text filled in from the default; an unknown
 * code logs a warning and returns a new preset built from the default.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkErrorInfo
{
    [SerializeField] protected NetworkErrorPreset _defaultErrorPreset;

    [SerializeField] protected SDictionary<int, NetworkErrorPreset> _errors;

    protected NetworkErrorInfo(NetworkErrorData data)
    {
        _errors = new SDictionary<int, NetworkErrorPreset>();

        // With null data the map stays empty and no default is set, so every lookup takes the
        // unknown-code path.
        if (data != null)
        {
            _defaultErrorPreset = data.defaultErrorPreset;

            //load data from the scriptable objects in to the local classes
            for (var i = 0; i < data.errorData.Count; i++)
            {
                var errPreset = data.errorData[i];
                _errors.Add(errPreset.errorCode, errPreset);
            }
        }
    }

    public static NetworkErrorInfo LoadData(NetworkErrorData data)
    {
        return new NetworkErrorInfo(data);
    }

    public NetworkErrorPreset GetErrorData(int errorCode)
    {
        var defaultErrorPreset = _defaultErrorPreset;
        NetworkErrorPreset errorPreset;

        if (_errors.TryGetValue(errorCode, out errorPreset))
        {
            if (errorPreset != null && string.IsNullOrEmpty(errorPreset.buttonText))
            {
                // This writes into the stored preset, so later lookups of the same code already
                // carry the default button text.
                errorPreset.buttonText = defaultErrorPreset.buttonText;
            }
        }
        else
        {
            Debug.LogWarning("[NetworkErrorInfo] Could not find data for error code: " + errorCode);
            // A fresh preset is built on each miss, so repeated unknown codes get separate
            // objects.
            errorPreset = new NetworkErrorPreset(errorCode, _defaultErrorPreset);
        }

        return errorPreset;
    }
}
