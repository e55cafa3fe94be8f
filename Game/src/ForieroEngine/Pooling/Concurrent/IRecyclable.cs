/*
 * Pooled object contract: it is disposable, can be recycled, is bound to a releaser delegate and
 * is told when acquired.
 */
using System;

namespace ForieroEngine.Pooling.Concurrent
{
	public interface IRecyclable : IDisposable
	{
		void Recycle();

		void Bind(ReleaseInstanceDelegate releaser);

		void OnAcquire();
	}
}
