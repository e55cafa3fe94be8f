/*
 * Enum of three content categories, numbered 0 to 2 in declaration order.
 */
namespace Weltafen {
public enum VsContentLoadingCategory {
	AvailableChallenges,
	ActiveChallenges,
	Prizes,
}
}
