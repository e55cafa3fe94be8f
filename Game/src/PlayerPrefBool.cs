/*
 * Bool preference stored under the inherited key as an int, 1 for true and 0 for false.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPrefBool : PlayerPrefKeyValuePair
{
  [SerializeField] protected bool _defaultValue;

  public PlayerPrefBool() { }

  public bool LoadValue()
  {
    bool hasKey;
    return LoadValue(out hasKey);
  }

  public bool LoadValue(out bool hasKey)
  {
    if (PlayerPrefs.HasKey(_key))
    {
      hasKey = true;
      // Any stored nonzero int reads as true.
      return Convert.ToBoolean(PlayerPrefs.GetInt(_key));
    }
    else
    {
      hasKey = false;
      // Writes the default so the key exists on later loads.
      SetValue(_defaultValue);
    }

    return _defaultValue;
  }

  public void SetValue(bool value)
  {
    PlayerPrefs.SetInt(_key, Convert.ToInt32(value));
    PlayerPrefsHelper.MarkPlayerPrefsDirty();
  }
}
