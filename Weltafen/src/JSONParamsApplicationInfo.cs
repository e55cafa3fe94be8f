/*
 * Serializable request parameters holding only an application id and an sdk string.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONParamsApplicationInfo {
	public string applicationId;
	public string sdk;
}
}
