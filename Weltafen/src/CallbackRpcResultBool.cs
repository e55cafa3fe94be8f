/*
 * Callback type that receives a request's network status and a single boolean result.
 */
namespace Weltafen {
    public delegate void CallbackRpcResultBool(NetRequestStatus requestStatus, bool result);
}
