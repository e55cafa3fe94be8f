/*
 * Build target enum: Local, Sandbox, QA and Production, numbered 0 to 3.
 */
namespace Weltafen {
public enum VsBuildType {
	Local,
	Sandbox,
	QA,
	Production
}
}
