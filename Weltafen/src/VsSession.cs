/*
 * Keeps the id and timestamps of a server session built from a session result; while a session
 * exists, VsAccount returns this id as its token.
 */
using System;
using UnityEngine;

namespace Weltafen
{
  [Serializable]
  public class VsSession
  {
    [SerializeField] protected string _sessionId;
    [SerializeField] protected string _createdAt;
    [SerializeField] protected string _updatedAt;

    public VsSession(JSONResultSession json)
    {
      _sessionId = json.sessionId;
      _createdAt = json.createdAt;
      _updatedAt = json.updatedAt;
    }

    public string SessionId { get { return _sessionId; } }
    public string CreatedAt { get { return _createdAt; } }
    /// <summary>
    /// Only the update time can change after construction.
    /// </summary>
    public string UpdatedAt { get { return _updatedAt; } set { _updatedAt = value; } }
  }
}
