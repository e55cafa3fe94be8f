/*
 * Delegate type that receives a List of VsChallenge values and returns nothing.
 */
using System.Collections.Generic;
namespace Weltafen {
public delegate void VsChallengeListCallback(List<VsChallenge> _challenges);
}
