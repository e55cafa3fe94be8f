/*
 * Serializable parameters for a single-challenge request: session, application and SDK fields, a
 * progress string, a timezone and several challenge identifiers.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsChallenge {
	public string sessionToken;
	public string applicationId;
	public string progress;
	public string timezone;
	public string sdk;
	public string sdkVersion;
	public string campaignId; //Deprecated
	public string externalChallengeId;
	public string challengeStructureId;
	public string challengeInstanceId;
}
}
