/*
 * Holds project settings as a Unity asset: the application id stored separately for each build
 * type, the save file name and the debug flags. The selected build type picks both the application
 * id and the RPC endpoint, and the save path is built once from Unity's persistent data folder.
 */
using System;
using UnityEngine;

namespace Weltafen
{
  [Serializable]
  public class BuildConfigField
  {
    [SerializeField] protected string _fieldLocal;
    [SerializeField] protected string _fieldSandbox;
    [SerializeField] protected string _fieldQA;
    [SerializeField] protected string _fieldProduction;

    public BuildConfigField() { }

    /// <summary>
    /// Returns the value stored for the given build type; a build type not listed in the switch
    /// gives an empty string.
    /// </summary>
    public string GetField(VsBuildType buildType)
    {
      var str = string.Empty;
      switch (buildType)
      {
        case VsBuildType.Local:
          str = _fieldLocal;
          break;
        case VsBuildType.Sandbox:
          str = _fieldSandbox;
          break;
        case VsBuildType.QA:
          str = _fieldQA;
          break;
        case VsBuildType.Production:
          str = _fieldProduction;
          break;
        default:
          break;
      }
      return str;
    }
  }


  [CreateAssetMenu(menuName = "Versus/Versus Config", fileName = "Versus Config")]
  public class VsConfig : ScriptableObject
  {
    [Header("Vendor Config")]
    [SerializeField] protected BuildConfigField _applicationId;
    [SerializeField] protected string _saveDataFilename;
    [SerializeField] protected VsBuildType _buildType;
    [SerializeField] public VsDebugConsoleVerbosity Verbosity;
    [SerializeField] public bool UseExistingExternalPlayerIdIfFound;
    [SerializeField] public bool DevCommandsEnabled;

    protected string _saveDataFilepath;

    public VsConfig() { }

    /// <summary>
    /// Follows the current build type, so calling SetBuildType changes the id returned here.
    /// </summary>
    public string ApplicationId { get { return _applicationId.GetField(_buildType); } }

    public void SetBuildType(VsBuildType _newBuildType)
    {
      _buildType = _newBuildType;
    }
    public VsBuildType GetBuildType()
    {
      return _buildType;
    }

    /// <summary>
    /// Returns null for a build type that has no endpoint.
    /// </summary>
    public string GetUrlRpc()
    {
      if (_buildType == VsBuildType.Local)
      {
        return "http://localhost:4000/rpc";
      }
      if (_buildType == VsBuildType.QA)
      {
        return "https://rpc-qa.gameservice.example/rpc";
      }
      if (_buildType == VsBuildType.Sandbox)
      {
        return "https://rpc-sandbox.gameservice.example/rpc";
      }
      if (_buildType == VsBuildType.Production)
      {
        return "https://rpc-prod.gameservice.example/rpc";
      }
      return null;
    }

    public string SaveDataFilename { get { return _saveDataFilename; } }

    /// <summary>
    /// The path is cached on first use and rebuilt only while the cache is null or empty, so
    /// changing the file name later does not change the path.
    /// </summary>
    public string SaveDataFilepath
    {
      get
      {
        if (string.IsNullOrEmpty(_saveDataFilepath))
        {
          _saveDataFilepath = Application.persistentDataPath + "/" + _saveDataFilename;
        }
        return _saveDataFilepath;
      }
    }

  }
}
