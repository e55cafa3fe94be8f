/*
 * Serializable query parameters for listing challenges: an eligibility flag, page number and size,
 * a state and completion-date range, ordering, array filters and SDK fields. If left unset, the
 * ints hold 0 and the bool holds false.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsChallengeList {
	public string sessionToken;
	public string applicationId;
	public bool onlyShowEligibleChallenges;
	public int page;
	public int pageSize;
	public string state;
	public string completedAtStart;
	public string completedAtEnd;
	public string orderKey; //externalChallengeId, challengeInstanceId, state
	public string orderDirection; //desc, asc
	public string[] prizeTypeIds;
	public string[] winConditions;
	public string[] gameModes;
	public string sdk;
	public string sdkVersion;
}
}
