/*
 * Asks the server to resend the account verification email to a given address. Only the
 * application id, email and SDK details are sent, with no session or account token. The handler
 * reports ResendVerificationEmail as Fail or Succeed to the callback manager before handing the
 * status to the caller.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_ResendVerificationEmail : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator ResendVerificationEmailCR(string email, CallbackRpcResultStatus callback)
		{
			// Other JSONParamsAccounts fields, such as password and accountToken, stay unset.
			JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest<JSONParamsAccounts>(VsEndpointIdentity.ResendVerificationEmail);
			request_obj.@params =
				new JSONParamsAccounts
				{
					applicationId = VersusManager.Singleton.ApplicationId,
					email = email,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
				};

			// The reply is decoded as JSONResultAccounts, but only its error status is read.
			yield return MakeRpcRequestStatus<JSONResponse<JSONResultAccounts>>(request_obj, HandleResponseResendVerificationEmail<JSONResultAccounts>, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseResendVerificationEmail<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[HandleResponse] " + net_status.ToString());
				VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendVerificationEmail, TrySucceedFail.Fail);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendVerificationEmail, TrySucceedFail.Succeed);
			}

			callback.Invoke(net_status);
		}
	}
}
