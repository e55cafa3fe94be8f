/*
 * Callback type that receives only a request's network status.
 */
namespace Weltafen {
    public delegate void CallbackRpcResultStatus(NetRequestStatus netStatus);
}
