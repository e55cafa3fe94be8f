/*
 * Serializable parameters for agreement calls: tokens, ids and SDK fields, with unset strings left
 * null.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsAgreements {
	public string accountToken;
	public string agreementId;
	public string applicationId;
	public string externalPlayerId;
	public string sdk;
	public string sdkVersion;
	public string sessionToken;
}
}
