/*
 * Sends a ping carrying only the application id and SDK details. It reports Ping success or
 * failure to the callback manager, logs errors and hands the status to the caller; the decoded
 * JSONResultMgmt payload is never read.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_Ping : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator PingCR(CallbackRpcResultStatus callback)
		{
			JSONRequest<JSONParamsMgmt> request_obj = BuildJSONRequest<JSONParamsMgmt>(VsEndpointIdentity.Ping);
			request_obj.@params = new JSONParamsMgmt { applicationId = VersusManager.Singleton.ApplicationId, sdk = VersusManager.Singleton.SDKType, sdkVersion = VersusManager.Singleton.SDKVersion };

			yield return MakeRpcRequestStatus<JSONResponse<JSONResultMgmt>>(request_obj, HandleResponsePing<JSONResultMgmt>, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponsePing<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.Ping, TrySucceedFail.Fail);		
				VsLogger.Log("[HandleResponse] " + net_status.ToString());
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.Ping, TrySucceedFail.Succeed);		
			}

			// Invoked without a null check, so callers must pass a callback.
			callback.Invoke(net_status);
		}
	}
}
