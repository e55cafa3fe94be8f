/*
 * Delegate type that answers yes or no for a VsPrize; VsUI_DemoGame's version returns true.
 */
namespace Weltafen {
public delegate bool VsFulfillPrizeCallback(VsPrize _prize);
}
