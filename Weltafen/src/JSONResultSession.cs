/*
 * Serializable session record: ids, a state, and created and updated timestamps kept as strings.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONResultSession {
	public string sessionId;
	public string playerId;
	public string state;
	public string createdAt;
	public string updatedAt;
}
}
