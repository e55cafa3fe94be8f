/*
 * Parameters for one named event: start and end strings, an integer value, and session,
 * application and SDK fields.
 */
namespace Weltafen {
public struct JSONParamsProgressEvent {
	public string applicationId;
	public string sessionToken;
	public string startedAt;
	public string endedAt;
	public string eventName;
	public int value;
	public string sdk;
	public string sdkVersion;
}
}
