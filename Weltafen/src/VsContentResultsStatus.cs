/*
 * Content status enum; NotEmpty, value 0, is what an unset field holds.
 */
namespace Weltafen {
public enum VsContentResultsStatus {
	NotEmpty,
	NoAvailableChallenges,
	NoActiveChallenges,
	NoPrizes,
	NoSweepstakes,
	LocationServicesOff,
	CommunicationsServicesOff
}
}
