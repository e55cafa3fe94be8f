/*
 * Holds the state of the signed-in account: its ids, login token, an optional live session and the
 * external player ids registered for this game. It is filled from saved data or from an accounts
 * result through UpdateAccountData, and it is written back through UpdateSaveData. TokenJson
 * returns the session id once CreateSession has run and returns the account token again after
 * EndSession or Reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weltafen
{
  [Serializable]
  public class VsAccount
  {
    [SerializeField] protected string _accountId;
    [SerializeField] protected string _trackingId;
    [SerializeField] protected string _email;
    [SerializeField] protected string _accountToken;
    [SerializeField] protected string _externalPlayerId;
    /// <summary>
    /// Stays null until the first AddRegisteredPlayerId, and the getters below treat null as having
    /// no registrations.
    /// </summary>
    [SerializeField] protected List<string> _list_registeredPlayerIds;
    [SerializeField] protected VsSession _session;
    [SerializeField] protected string _deviceIdPrimary;

    public VsAccount()
    {
      Reset();
    }

    /// <summary>
    /// Copies only the five saved strings, so the registered id list, the session and the primary
    /// device id stay unset and the account starts with no registrations and no session.
    /// </summary>
    public VsAccount(VsSaveData saveData)
    {
      _accountId = saveData.accountId;
      _trackingId = saveData.trackingId;
      _email = saveData.email;
      _accountToken = saveData.tokenLogin;
      _externalPlayerId = saveData.externalPlayerId;
    }

    public string ExternalPlayerId { get { return _externalPlayerId; } set { _externalPlayerId = value; } }
    /// <summary>
    /// True only when the current external player id is in the registered list; a null list counts
    /// as not registered.
    /// </summary>
    public bool IsExternalPlayerIdRegistered
    {
      get
      {
        if (_list_registeredPlayerIds == null)
        {
          return false;
        }
        return _list_registeredPlayerIds.Contains(_externalPlayerId);
      }
    }

    public bool AreAnyPlayerIdsRegistered
    {
      get
      {
        if (_list_registeredPlayerIds == null)
        {
          return false;
        }
        if (_list_registeredPlayerIds.Count == 0)
        {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Takes the first registered id, so the list ["p1","p2"] gives "p1". When there is no list or
    /// the list is empty, it logs an error and leaves the current id unchanged.
    /// </summary>
    public void UseFirstRegisteredPlayerAsExternalPlayerId()
    {
      if (!AreAnyPlayerIdsRegistered)
      {
        VsLogger.Error("Tried using first registered player as External Player Id, but list doesn't exist! Very strange if this happens! " + Time.time);
        return;
      }
      _externalPlayerId = _list_registeredPlayerIds[0];
      VsLogger.Log("Used first found playerId as externalPlayerId: " + _externalPlayerId);
    }

    /// <summary>
    /// Creates the list on first use and skips ids that are already in it, so adding "p1" twice
    /// leaves one entry.
    /// </summary>
    public void AddRegisteredPlayerId(string _str_externalPlayerId)
    {
      if (_list_registeredPlayerIds == null)
      {
        _list_registeredPlayerIds = new List<string>();
      }
      var index = _list_registeredPlayerIds.IndexOf(_str_externalPlayerId);
      if (index != -1)
      {
        return;
      }
      _list_registeredPlayerIds.Add(_str_externalPlayerId);
    }

    public string AccountId { get { return _accountId; } set { _accountId = value; } }
    public string Email { get { return _email; } set { _email = value; } }
    /// <summary>
    /// Signed in means an account token is held, whether or not a session exists.
    /// </summary>
    public bool IsSignedIn { get { return _accountToken != null; } }
    public bool HasSession { get { return _session != null; } }
    public string TokenAccount { get { return _accountToken; } }
    public string TokenSession { get { return _session != null ? _session.SessionId : null; } }
    /// <summary>
    /// Gives the session id when a session exists, otherwise the account token, which can also be
    /// null.
    /// </summary>
    public string TokenJson { get { return HasSession ? TokenSession : TokenAccount; } }

    public void Reset()
    {
      _accountId = null;
      _email = null;
      _accountToken = null;
      _externalPlayerId = null;
      _list_registeredPlayerIds = null;
      _session = null;
      _deviceIdPrimary = null;
    }

    /// <summary>
    /// Takes the account id, token and device id from the result. It then registers only the
    /// players whose game id equals the running manager's application id and ignores players of
    /// other games. New ids are appended to any existing list rather than replacing it.
    /// </summary>
    public void UpdateAccountData(JSONResultAccounts result)
    {
      VsLogger.Log("Updating Account Data for ID: " + result.account.id + " " + Time.time);
      _accountId = result.account.id;
      _accountToken = result.token;
      var account = result.account;
      _deviceIdPrimary = account.deviceId;

      if (result.players != null)
      {
        for (var i = 0; i < result.players.Length; i++)
        {
          if (result.players[i].gameId == VersusManager.Singleton.ApplicationId)
          {
            VsLogger.Log("VERSUS - Found registered player: " + result.players[i].externalPlayerId + ", adding... " + Time.time);
            AddRegisteredPlayerId(result.players[i].externalPlayerId);
          }
        }
      }
    }

    public void CreateSession(JSONResultSession jsonResult)
    {
      _session = new VsSession(jsonResult);
    }

    public void EndSession()
    {
      _session = null;
    }

    /// <summary>
    /// Takes the struct by ref so that these writes reach the caller's copy; the tracking id is not
    /// written here.
    /// </summary>
    public void UpdateSaveData(ref VsSaveData saveData)
    {
      saveData.accountId = _accountId;
      saveData.email = _email;
      saveData.tokenLogin = _accountToken;
      saveData.externalPlayerId = _externalPlayerId;
    }

  }
}
