/*
 * Two top-level content tabs: Challenges (0) and Prizes (1).
 */
namespace Weltafen {
public enum VsContentTab {
	Challenges,
	Prizes
}
}
