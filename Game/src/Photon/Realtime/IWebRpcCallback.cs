/*
 * Callback that receives the OperationResponse of a web RPC call.
 */
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
	public interface IWebRpcCallback
	{
		void OnWebRpcResponse(OperationResponse response);
	}
}
