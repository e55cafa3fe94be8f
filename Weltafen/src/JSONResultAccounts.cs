/*
 * Serializable account result: ids, a token, a nested account and a player array.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONResultAccounts {
	public string id;
	public string externalPlayerId;
	public string token;
	public JSONAccount account;
	public JSONPlayer[] players;
}
}
