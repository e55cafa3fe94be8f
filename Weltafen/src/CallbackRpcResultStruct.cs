/*
 * Generic callback type that receives a network status and a result of any type T.
 */
namespace Weltafen {
	public delegate void CallbackRpcResultStruct<T>(NetRequestStatus requestStatus, T result);
}
