/*
 * JSON-RPC-shaped response whose result is an array of VsChallenge values.
 */
namespace Weltafen {
public struct JSONResultProgressEvent {
	public string jsonrpc;
	public string id;
	public VsChallenge[] result;
}
}
