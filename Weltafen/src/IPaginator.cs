/*
 * Paged access to T items: page counts, an indexer that returns one page's list, and RequestPage,
 * which reports its outcome through a status callback.
 */
using System.Collections.Generic;
namespace Weltafen {
public interface IPaginator<T> {
	int NumPages { get; }
	int NumPageEntries { get; }
	List<T> this[int i] { get; }
	void RequestPage(int pageIdx, CallbackRpcResultStatus callback);
}
}
