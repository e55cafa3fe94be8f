/*
 * Three ownership options for a networked view: Fixed, Takeover or Request.
 */
namespace Photon.Pun
{
	public enum OwnershipOption
	{
		Fixed,
		Takeover,
		Request
	}
}
