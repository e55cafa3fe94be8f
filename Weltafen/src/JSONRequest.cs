/*
 * Generic JSON-RPC request envelope; the field is written @params because params is a C# keyword.
 */
using System;

namespace Weltafen {
    [Serializable]
    public struct JSONRequest<T> {
	    public string jsonrpc;
	    public string id;
	    public string method;
	    public T @params;
	}
}
