/*
 * Prize kinds, numbered from Honor (0) through SweepstakeTicket (4).
 */
namespace Weltafen {
public enum VsPrizeType {
	Honor,
	VirtualCurrency,
	DigitalGood,
	PhysicalGood,
	SweepstakeTicket
}
}
