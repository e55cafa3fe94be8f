/*
 * Float preference under the inherited key; a missing key is filled with the default on the first
 * load.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPrefFloat : PlayerPrefKeyValuePair
{
  [SerializeField] protected float _defaultValue;

  public PlayerPrefFloat() { }

  public float LoadValue()
  {
    bool hasKey;
    return LoadValue(out hasKey);
  }

  public float LoadValue(out bool hasKey)
  {
    if (PlayerPrefs.HasKey(_key))
    {
      hasKey = true;
      return PlayerPrefs.GetFloat(_key, _defaultValue);
    }
    else
    {
      // hasKey reports false only on the load that wrote the default; after that load the key
      // exists.
      hasKey = false;
      SetValue(_defaultValue);
    }

    return _defaultValue;
  }

  public void SetValue(float value)
  {
    PlayerPrefs.SetFloat(_key, value);
    PlayerPrefsHelper.MarkPlayerPrefsDirty();
  }
}
