/*
 * Email check outcomes: Valid, MissingAtSymbol or MissingPeriod, where Valid is 0.
 */
namespace Weltafen {
public enum VsEmailValidity {
	Valid,
	MissingAtSymbol,
	MissingPeriod
}
}
