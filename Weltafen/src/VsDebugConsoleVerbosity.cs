/*
 * Debug console verbosity: Nothing is 0, ErrorsOnly is 1 and Everything is 2.
 */
namespace Weltafen {
public enum VsDebugConsoleVerbosity {
	Nothing,
	ErrorsOnly,
	Everything
}
}
