/*
 * Credential kind enum: Password is 0 and Token is 1.
 */
namespace Weltafen {
	public enum VsPasswordOrToken {
		Password,
		Token
	}
}
