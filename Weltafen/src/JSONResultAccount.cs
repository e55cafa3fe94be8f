/*
 * Account result fields: account id, device id, state and a nullable location-enabled flag.
 */
namespace Weltafen {
public struct JSONResultAccount {
	public string accountId;
	public string deviceId;
	public bool? locationEnabled;
	public string state;
}
}
