/*
 * Contract VsUIPageManager relies on: two-stage init, enter and exit, show and hide, and a
 * per-tick update.
 */
namespace Weltafen {
public interface iVsUIPage {
	void InitCommon();
	void InitCustom();
	void EnterFrom (VsUIPage from);
	void ExitTo (VsUIPage to);
	void Resume ();
	void Show ();
	void Hide ();
	void CustomFixedUpdate ();
}
}
