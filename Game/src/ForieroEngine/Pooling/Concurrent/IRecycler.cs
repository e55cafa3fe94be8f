/*
 * Typed pool that acquires and releases reference-type IRecyclable instances.
 */
namespace ForieroEngine.Pooling.Concurrent
{
	public interface IRecycler<T> : IRecycler where T : class, IRecyclable
	{
		T Acquire();

		void Release(T instance);
	}
}
