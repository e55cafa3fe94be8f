/*
 * Two-value enum for a horizontal side, where Left is 0 and Right is 1.
 */
namespace Weltafen {
public enum LeftOrRight {
	Left,
	Right
}
}
