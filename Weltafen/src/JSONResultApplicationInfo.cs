/*
 * Serializable application info: a name, a minimum version string and an array of challenges.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONResultApplicationInfo {
	public string name;
	public string minimumVersion;
	public VsChallenge[] dlcChallenges;
}
}
