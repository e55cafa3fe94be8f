/*
 * Passed with a page to the callback manager when VsUIPageManager enters or exits that page.
 */
namespace Weltafen {
public enum EnterOrExit {
	Enter,
	Exit
}
}
