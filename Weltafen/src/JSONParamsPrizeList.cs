/*
 * Serializable query parameters for a prize list: filters by instance, state and win-date range,
 * plus paging, ordering and SDK fields.
 */
namespace Weltafen {
[System.Serializable]
public struct JSONParamsPrizeList {
	public string applicationId;
	public string sessionToken;
	public string prizeInstanceId;
	public string state;
	public string wonAtStart;
	public string wonAtEnd;
	public int page;
	public int pageSize;
	public string orderKey;
	public string orderDirection;
	public string sdk;
	public string sdkVersion;
}
}
