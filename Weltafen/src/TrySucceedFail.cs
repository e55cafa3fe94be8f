/*
 * Stage enum paired with data-layer actions when registering callbacks, as VsUI_DemoGame does for
 * Login.
 */
namespace Weltafen {
public enum TrySucceedFail {
	Try,
	Succeed,
	Fail
}
}
