/*
 * Serializable parameters that name one prize within a session and an application.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsPrize {
	public string sessionToken;
	public string applicationId;
	public string prizeId;
	public string sdk;
	public string sdkVersion;
}
}
