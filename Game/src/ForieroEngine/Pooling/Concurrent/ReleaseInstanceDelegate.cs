/*
 * Callback that takes an IRecyclable. IRecyclable.Bind receives one of these.
 */
namespace ForieroEngine.Pooling.Concurrent
{
	public delegate void ReleaseInstanceDelegate(IRecyclable @object);
}
