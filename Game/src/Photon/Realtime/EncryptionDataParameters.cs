/*
 * Static class of byte parameter keys: 0 for mode, 1 and 2 for the two secrets.
 */
namespace Photon.Realtime
{
	public static class EncryptionDataParameters
	{
		public const byte Mode = 0;

		public const byte Secret1 = 1;

		public const byte Secret2 = 2;
	}
}
