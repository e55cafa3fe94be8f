/*
 * Maps screen type names to Resources paths and loads prefabs on demand. Init must run after
 * deserialization to build the lookup dictionary, because the dictionary is not serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductCategoryUIFilePaths
{
  public List<UIFilePathWrapper> uiFilePathWrappers;

  [NonSerialized] protected Dictionary<string, UIFilePathWrapper> _filePathWrapperDictionary = new Dictionary<string, UIFilePathWrapper>();

  public void Init()
  {
    _filePathWrapperDictionary = new Dictionary<string, UIFilePathWrapper>();

    for (int i = 0; i < uiFilePathWrappers.Count; i++)
    {
      // A duplicate classType keeps the first entry and logs an error for each later one.
      if (!_filePathWrapperDictionary.ContainsKey(uiFilePathWrappers[i].classType))
      {
        _filePathWrapperDictionary.Add(uiFilePathWrappers[i].classType, uiFilePathWrappers[i]);
      }
      else
      {
        Debug.LogErrorFormat("This file path seems to contain more than one file path for class type {0}! There should only be one!", uiFilePathWrappers[i].classType);
      }
    }
  }

  public T GetUIScreenPrefab<T>() where T : UIScreen
  {
    T uiScreenPrefab = null;

    // The key is the type's full name, including any namespace, so classType entries must match
    // that form.
    string classTypeString = typeof(T).ToString();

    if (_filePathWrapperDictionary.ContainsKey(classTypeString))
    {
      uiScreenPrefab = Resources.Load(_filePathWrapperDictionary[classTypeString].filePath, typeof(T)) as T;
    }

    return uiScreenPrefab;
  }
}
