namespace ForieroEngine.Pooling.Concurrent
{
	/// <summary>
	/// Untyped base of IRecycler&lt;T&gt;, so pools of different item types can be held together.
	/// </summary>
	public interface IRecycler
	{
	}
}
