/*
 * Pairs a target page with the hide-others flag, matching SetPage's two parameters.
 */
namespace Weltafen {
public struct VsUIPageTransitionRequest {
	public VsUIPage TargetPage;
	public bool HideOtherPages;
	public VsUIPageTransitionRequest (VsUIPage _targetPage, bool _b_hide_other_pages) {
		TargetPage = _targetPage;
		HideOtherPages = _b_hide_other_pages;
	}
}
}
