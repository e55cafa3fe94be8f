/*
 * Delegate type that receives one VsChallenge and returns nothing.
 */
namespace Weltafen {
public delegate void VsChallengeCallback(VsChallenge _challenge);
}
