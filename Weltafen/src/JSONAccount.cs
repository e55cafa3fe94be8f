/*
 * Serializable account record with an id, a device id, a state and a nullable location flag.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONAccount {
	public string id;
	public string deviceId;
	public bool? locationEnabled;
	public string state;
}
}
