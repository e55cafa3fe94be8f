/*
 * Selects a challenge list: Available (0), Active (1) or History (2).
 */
namespace Weltafen {
public enum VsChallengeListType {
	Available,
	Active,
	History
}
}
