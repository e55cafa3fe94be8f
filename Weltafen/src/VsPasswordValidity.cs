/*
 * Password check outcomes: Valid, TooShort or Missing, where Valid is the default.
 */
namespace Weltafen {
	public enum VsPasswordValidity {
		Valid,
		TooShort,
		Missing
	}
}
