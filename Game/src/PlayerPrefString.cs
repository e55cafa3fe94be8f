/*
 * String preference under the inherited key; a missing key is written with the default before the
 * default is returned.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPrefString : PlayerPrefKeyValuePair
{
  [SerializeField] protected string _defaultValue;

  public PlayerPrefString() { }

  public string LoadValue()
  {
    bool hasKey;
    return LoadValue(out hasKey);
  }

  /// <summary>
  /// The out hasKey lets callers tell a first-time default apart from a stored value.
  /// </summary>
  public string LoadValue(out bool hasKey)
  {
    if (PlayerPrefs.HasKey(_key))
    {
      hasKey = true;
      return PlayerPrefs.GetString(_key);
    }
    else
    {
      hasKey = false;
      SetValue(_defaultValue);
    }

    return _defaultValue;
  }

  public void SetValue(string value)
  {
    PlayerPrefs.SetString(_key, value);
    PlayerPrefsHelper.MarkPlayerPrefsDirty();
  }
}
