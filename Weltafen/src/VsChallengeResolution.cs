/*
 * Challenge outcomes; None is 0, so an unset resolution holds None.
 */
namespace Weltafen {
public enum VsChallengeResolution {
	None,
	Win,
	WinAndRedeem,
	Lose,
	Cancel
}
}
