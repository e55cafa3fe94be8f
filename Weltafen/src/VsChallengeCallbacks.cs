/*
 * Keys for challenge callbacks; VsUI_DemoGame registers a VsChallenge handler under
 * StartChallenge.
 */
namespace Weltafen {
public enum VsChallengeCallbacks {
	JoinChallenge,
	StartChallenge,
	OnWonChallenges,
	OnUpdatedChallenges
}
}
