/*
 * Generic JSON-RPC response envelope that carries a typed result or a NetRequestStatus error.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONResponse<T> {
	public string jsonrpc;
	public string id;
	public T result;
	public NetRequestStatus error;
}
}
