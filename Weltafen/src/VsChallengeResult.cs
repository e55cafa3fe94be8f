/*
 * Challenge outcome with progress, results and title strings; its resolution defaults to None.
 */
namespace Weltafen {
public struct VsChallengeResult {
	public VsChallengeResolution resolution;
	public string progress;
	public string results;
	public string title;
}
}
