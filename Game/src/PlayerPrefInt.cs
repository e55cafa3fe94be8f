/*
 * Int preference under the inherited key, read and written through PlayerPrefs and flagged dirty
 * via PlayerPrefsHelper on each write.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPrefInt : PlayerPrefKeyValuePair
{
  [SerializeField] protected int _defaultValue;

  public PlayerPrefInt() { }

  public int LoadValue()
  {
    bool hasKey;
    return LoadValue(out hasKey);
  }

  public int LoadValue(out bool hasKey)
  {
    if (PlayerPrefs.HasKey(_key))
    {
      hasKey = true;
      return PlayerPrefs.GetInt(_key, _defaultValue);
    }
    else
    {
      hasKey = false;
      // Storing the default makes the key present, so later loads take the stored branch.
      SetValue(_defaultValue);
    }

    return _defaultValue;
  }

  public void SetValue(int value)
  {
    PlayerPrefs.SetInt(_key, value);
    PlayerPrefsHelper.MarkPlayerPrefsDirty();
  }
}
