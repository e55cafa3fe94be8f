/*
 * Content page enum: NewChallenges, MyProgress, PrizesWon and Sweepstakes, numbered 0 to 3.
 */
namespace Weltafen {
public enum VsContentPage {
	NewChallenges,
	MyProgress,
	PrizesWon,
	Sweepstakes
}
}
