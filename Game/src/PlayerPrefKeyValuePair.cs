/*
 * Base for typed preferences that holds the serialized key; Delete removes the key only if it is
 * present.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class PlayerPrefKeyValuePair
{
  [SerializeField] protected string _key;

  protected PlayerPrefKeyValuePair() { }

  public void Delete()
  {
    if (PlayerPrefs.HasKey(_key))
    {
      PlayerPrefs.DeleteKey(_key);
    }
  }
}
