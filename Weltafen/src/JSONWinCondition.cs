/*
 * Serializable win condition record: an id, an application id and a display name.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONWinCondition {
	public string winConditionId;
	public string applicationId;
	public string displayName;
}
}
