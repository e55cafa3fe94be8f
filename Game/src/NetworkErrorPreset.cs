/*
 * Serializable description of how one network error is presented: code, type, title, text, button
 * labels and two display flags. Fields are read through get-only properties, and only buttonText
 * can be changed after creation.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkErrorPreset
{
  [SerializeField] protected int _errorCode;
  [SerializeField] protected string _errorType;
  [SerializeField] protected string _title;
  [SerializeField] protected string _description;
  [SerializeField] protected string _buttonText;
  [SerializeField] protected string _supportButtonText;
  [SerializeField] protected bool _silentMode;
  [SerializeField] protected bool _dontShowPopup;

  public NetworkErrorPreset() { }

  /// <summary>
  /// Copies every field from presetToClone except the code, which comes from errorCode, so one
  /// preset can serve several codes.
  /// </summary>
  public NetworkErrorPreset(int errorCode, NetworkErrorPreset presetToClone)
  {
    _errorCode = errorCode;
    _errorType = presetToClone.errorType;
    _title = presetToClone.title;
    _description = presetToClone.description;
    _buttonText = presetToClone.buttonText;
    _supportButtonText = presetToClone.supportButtonText;
    _silentMode = presetToClone.silentMode;
    _dontShowPopup = presetToClone.dontShowPopup;
  }

  //Getters Setters

  public int errorCode
  {
    get { return _errorCode; }
  }

  public string errorType
  {
    get { return _errorType; }
  }

  public string title
  {
    get { return _title; }
  }

  public string description
  {
    get { return _description; }
  }

  public string buttonText
  {
    get { return _buttonText; }
    // The only setter, which lets the button label be replaced on an existing preset.
    set { _buttonText = value; }
  }

  public string supportButtonText
  {
    get { return _supportButtonText; }
  }

  public bool silentMode
  {
    get { return _silentMode; }
  }

  public bool dontShowPopup
  {
    get { return _dontShowPopup; }
  }
}
