/*
 * Requests a password reset email for a given address, sending just the application id, email and
 * SDK details without any session token. HandleResponseSendPasswordResetEmail reports
 * SendPasswordResetEmail as Fail or Succeed to the callback manager, logs any error, and then
 * passes the status to the caller.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_SendPasswordResetEmail : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator SendPasswordResetEmailCR(string email, CallbackRpcResultStatus callback)
		{
			// The iterator body, including the reads of the singleton values, runs only once the
			// coroutine is started, not when SendPasswordResetEmailCR is called.
			JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest<JSONParamsAccounts>(VsEndpointIdentity.SendPasswordResetEmail);
			request_obj.@params =
				new JSONParamsAccounts
				{
      				applicationId = VersusManager.Singleton.ApplicationId,
					email = email,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
				};

			yield return MakeRpcRequestStatus<JSONResponse<JSONResultAccounts>>(request_obj, HandleResponseSendPasswordResetEmail<JSONResultAccounts>, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseSendPasswordResetEmail<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[HandleResponse] " + net_status.ToString());
				VsCallbackManager.Singleton.Call(VsDataLayerAction.SendPasswordResetEmail, TrySucceedFail.Fail);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.SendPasswordResetEmail, TrySucceedFail.Succeed);
			}

			// Invoked without a null check, so a callback must be supplied.
			callback.Invoke(net_status);
		}
	}
}
