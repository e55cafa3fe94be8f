/*
 * Asks the server whether registration is open. It sends the request itself with UnityWebRequest
 * instead of the shared RPC helpers, parsing the body into JSONResponseRegCheck and handing the
 * caller a bool. Transport errors are reported at once with can_register false. Otherwise the body
 * is decoded, and HandleResponseRegistrationCheck passes on its error status and IsOk.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_RegistrationCheck : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator RegistrationCheckCR(CallbackRpcResultBool callback)
		{
			JSONRequest<JSONParamsMgmt> request_obj = BuildJSONRequest<JSONParamsMgmt>(VsEndpointIdentity.RegistrationCheck);
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;
            request_obj.@params.sdkVersion = VersusManager.Singleton.SDKVersion;
			UnityWebRequest www_request = VsJson.PrepJsonRequest(request_obj);
			yield return www_request.SendWebRequest();
			
			bool can_register = false;
			// This status is used only on the transport-failure path, where it marks the request
			// as failed.
			NetRequestStatus net_status = new NetRequestStatus { requestFailed = true };
			if (www_request.isNetworkError || www_request.isHttpError)
			{
				VsLogger.Log(www_request.error);
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RegistrationCheck, TrySucceedFail.Fail);
				callback.Invoke(net_status, can_register);
			}
			else
			{
				// Succeed here means the HTTP exchange worked; the response body can still carry
				// an error, which the handler logs.
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RegistrationCheck, TrySucceedFail.Succeed);

				JSONResponseRegCheck response_obj = JsonConvert.DeserializeObject<JSONResponseRegCheck>(www_request.downloadHandler.text);
				HandleResponseRegistrationCheck(response_obj, callback);
			}
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseRegistrationCheck(JSONResponseRegCheck response, CallbackRpcResultBool callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[RegistrationCheck] " + net_status);
			}

			callback.Invoke(net_status, response.IsOk);
		}
	}
}
