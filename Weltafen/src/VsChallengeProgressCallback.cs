/*
 * Delegate type that turns a progress string into an int; VsUI_DemoGame's version parses it.
 */
namespace Weltafen {
public delegate int VsChallengeProgressCallback(string _progress);
}
