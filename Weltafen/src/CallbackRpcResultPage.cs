/*
 * Callback type that receives a network status and one page of T results.
 */
namespace Weltafen {
	public delegate void CallbackRpcResultPage<T>(NetRequestStatus requestStatus, JSONResultCollection<T> result);
}
