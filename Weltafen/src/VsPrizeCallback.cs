/*
 * Delegate type that receives one VsPrize and returns nothing.
 */
namespace Weltafen {
public delegate void VsPrizeCallback(VsPrize _prize);
}
