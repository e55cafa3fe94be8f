/*
 * Fills an account-creation request with the agreement id, application id, SDK fields and tracking
 * id held by VersusManager. It sends the request as an RPC and hands the reply to
 * HandleResponseSignUp. The handler logs out any fully signed-in session. It then fires the SignUp
 * success or failure callback, stores the returned account id on success, and finally passes the
 * status to the caller's callback.
 */
using System;
using System.Collections;

namespace Weltafen
{
	public class VsEndpoint_SignUp : VsEndpoint_Base
	{
		// handlers
		private static RpcResponseHandlerStatus<JSONResponse<JSONResultAccount>> _responseHandler;
		
		// request handler
		public static IEnumerator SignUpCR (JSONParamsAccounts accountNew, CallbackRpcResultStatus callback)
		{
			// accountNew is changed in place, so the caller's object keeps these values after the
			// coroutine runs.
			accountNew.weltafenAgreementId = VersusManager.Singleton.WeltafenAgreement.agreementId;
			accountNew.applicationId = VersusManager.Singleton.ApplicationId;

			JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest <JSONParamsAccounts> (VsEndpointIdentity.SignUp);

			// The request refers to accountNew itself, so the next writes land in the caller's
			// object too.
			request_obj.@params = accountNew;
			request_obj.@params.sdk = VersusManager.Singleton.SDKType;
			request_obj.@params.sdkVersion = (string) VersusManager.Singleton.SDKVersion;
			
			// Replaces any accountId the caller set with the tracking id.
			request_obj.@params.accountId = VersusManager.Singleton.GetTrackingId(true);

			yield return MakeRpcRequestStatus<JSONResponse<JSONResultAccount>> (request_obj, HandleResponseSignUp, callback);
		}
		
		
		// response handler
		protected static void HandleResponseSignUp(JSONResponse<JSONResultAccount> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus request_status = response.error;

			// The logout happens before the error check, so it runs whether the sign-up failed or
			// succeeded.
			if(VersusManager.Singleton.IsFullySignedIn) VersusManager.Singleton.Logout();
			
			if(request_status.HasError)
			{
				VsLogger.Log("[HandleResponseSignUp] ERROR: " + request_status);

				VsCallbackManager.Singleton.Call(VsDataLayerAction.SignUp, TrySucceedFail.Fail);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.SignUp, TrySucceedFail.Succeed);

				VersusManager.Singleton.UpdateTrackingAfterApplyingId(response.result.accountId);
			}

			VsLogger.Log("[HandleResponseSignUp] " + request_status);

			// The caller's callback runs last on both paths, after the tracking update on success.
			callback(request_status);
		}
	}
}
