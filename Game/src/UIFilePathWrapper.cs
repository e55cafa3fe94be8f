/*
 * Pairs a screen's full type name with its Resources path and a popup flag.
 */
using System;
using UnityEngine;

[Serializable]
public class UIFilePathWrapper
{
  public string classType;
  public string filePath;
  public bool isPopup;
}
