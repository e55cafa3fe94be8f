/*
 * Prize tab enum: PrizesWon is 0 and Sweepstakes is 1.
 */
namespace Weltafen {
public enum VsPrizesTab {
	PrizesWon,
	Sweepstakes
}
}
