/*
 * Challenge tab enum with explicit values: NewChallenges is 0 and MyProgress is 1.
 */
namespace Weltafen {
public enum VsChallengeTab {
	NewChallenges = 0,
	MyProgress = 1
}
}
