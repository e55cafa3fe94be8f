/*
 * Encryption modes. DatagramEncryption is set explicitly to 10, not 1.
 */
namespace Photon.Realtime
{
	public enum EncryptionMode
	{
		PayloadEncryption,
		DatagramEncryption = 10
	}
}
