using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsAccounts {
	//Fields used in various accounts endpoints:
	public string email;
	public string password;
	public string accountToken;
	public string applicationId;
	public string deviceIdentifier;
	public string externalPlayerId;
	public string birthdate;
	public string weltafenAgreementId;
	public bool? locationEnabled;
	public string name;
	public string phone;
	public string countryCode;
	public string avatarUrl;

	// Updating these will (a) be ignored for social accounts, or (b) trigger another email verification for local accounts
	public string existingPassword;
	public string passwordConfirmation;

	//The following fields are sometimes not set to null so that cron_sessions can properly serialize
	public string applicationAgreementId;

	//Only used in registration-check:
	public string OStype;
	public string sdk;
	public string sdkVersion;

	//Only used in tracking session
	public string accountId;
}
}
