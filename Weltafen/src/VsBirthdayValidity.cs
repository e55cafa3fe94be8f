/*
 * Birthday check outcomes: Valid, NotEntered or IsCurrentYear, where Valid is 0.
 */
namespace Weltafen {
public enum VsBirthdayValidity {
	Valid,
	NotEntered,
	IsCurrentYear
}
}
