/*
 * View sync modes: off, reliable delta-compressed, unreliable, or unreliable on change.
 */
namespace Photon.Pun
{
	public enum ViewSynchronization
	{
		Off,
		ReliableDeltaCompressed,
		Unreliable,
		UnreliableOnChange
	}
}
