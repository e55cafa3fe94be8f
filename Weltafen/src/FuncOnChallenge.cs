/*
 * Delegate type that is called with a single VsChallenge and returns nothing.
 */
namespace Weltafen {
    public delegate void FuncOnChallenge(VsChallenge data);
}
